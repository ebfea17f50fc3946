/*
 * A WPF user control that shows a charge and opens a payment dialog for the chosen payment method,
 * once the agreement box is ticked. The card option opens Win_Payment, and the money and Alipay
 * options open Win_Payment2 with a method string. One shared handler keeps the three method
 * checkboxes exclusive. Closing the control shuts the main window's shared sub-content window,
 * clears its reference and sets the main window height back to 600.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;

namespace CylaNor
{
    /// <summary>
    /// UCTL_Charge2.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UCTL_Charge2 : UserControl
    {
        /// <summary>
        /// Set as Owner of each payment dialog, so the dialog opens modally over that window.
        /// </summary>
        private Win_SubContent win_SubContent = null;
        public Model.Charge Charge { get; set; }
        public UCTL_Charge2(Win_SubContent win_SubContent,Model.Charge charge)
        {
            InitializeComponent();
            this.win_SubContent = win_SubContent;
            this.Charge = charge;
            // XAML bindings in this control resolve against the Charge model given to the
            // constructor.
            this.DataContext = Charge;
        }

        private void Bt_Charge_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so an unset (null) state also counts as not agreed.
            if (this.chk_Agree.IsChecked != true)
            {
               Module_Main.ShowMessageBox("CylaNor", "결제에 동의하셔야 결제가 진행됩니다.", null, false);
                return;
            }
            // These are separate checks, not else-ifs; with the exclusive checkbox handler, at
            // most one dialog is normally shown, and if no method is checked, nothing happens.
            // ShowDialog blocks until the dialog closes.
            if (this.chk_Card.IsChecked == true)
            {
                Win_Payment win_Payment1 = new Win_Payment(this.Charge, "Card");
                win_Payment1.Owner = this.win_SubContent;
                win_Payment1.ShowDialog();
            }
            if (this.chk_Money.IsChecked == true)
            {
                Win_Payment2 win_Payment2 = new Win_Payment2(this.Charge, "Money");
                win_Payment2.Owner = this.win_SubContent;
                win_Payment2.ShowDialog();
            }
            if (this.chk_Alipay.IsChecked == true)
            {
                Win_Payment2 win_Payment2 = new Win_Payment2(this.Charge, "Alipay");
                win_Payment2.Owner = this.win_SubContent;
                win_Payment2.ShowDialog();
            }
        }

        private void IMG_CLOSE_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Acts on MainWindow's static sub-content reference, not on the win_SubContent field,
            // and nulls it so later code sees that no sub-content window is open.
            MainWindow._MainWindow.Height = 600;
            if(MainWindow._win_SubContent != null)
                MainWindow._win_SubContent.Close();
            MainWindow._win_SubContent = null;
        }

        private void IMG_Katalk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start(Module_Main.KaKaoLink);
        }

        private void IMG_Wechat_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start(Module_Main.WechatLink);
        }

        private void IMG_LiveChat_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start(Module_Main.RealTalkLink);
        }

        private void Chk_Card_Checked(object sender, RoutedEventArgs e)
        {
            // Branches on the sender's Name, so each of the three checkboxes can share this
            // handler; checking one clears the other two.
            if((sender as CheckBox).Name == "chk_Card")
            {
                chk_Money.IsChecked = false;
                chk_Alipay.IsChecked = false;
            }
            if ((sender as CheckBox).Name == "chk_Money")
            {
                chk_Card.IsChecked = false;
                chk_Alipay.IsChecked = false;
            }
            if ((sender as CheckBox).Name == "chk_Alipay")
            {
                chk_Card.IsChecked = false;
                chk_Money.IsChecked = false;
            }
            
        }
    }
}
