using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CylaNor.Model;

namespace CylaNor
{
    /// <summary>
    /// The products; choosing one shows its payment page in the same sub window.
    /// </summary>
    public partial class UCTL_Charge : UserControl
    {
        private Win_SubContent win_SubContent;

        public UCTL_Charge(Win_SubContent win_SubContent)
        {
            InitializeComponent();
            this.win_SubContent = win_SubContent;
            lbx_ChargeList.ItemsSource = Module_Main.GET_ChargeList();
        }

        private void Lbx_ChargeList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (lbx_ChargeList.SelectedItem == null)
                return;
            MainWindow._win_SubContent.CC_Content.Content = new UCTL_Charge2(MainWindow._win_SubContent, (Charge)lbx_ChargeList.SelectedItem);
        }

        private void Bt_Close_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow._win_SubContent != null)
                MainWindow._win_SubContent.Close();
            MainWindow._win_SubContent = null;
        }
    }
}
