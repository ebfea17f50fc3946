/*
 * Shows the payment screen for one charge, in a mode picked by ChargeType. "Money" fills in
 * bank-transfer details from Module_Main.GET_MoneyInfo. "Alipay" registers the payment at once and
 * shows a QR image loaded from the host. In bank mode, the payer-name box uses placeholder text
 * that the focus handlers clear and restore. Clicking the confirm text block registers the payment
 * only once per window. Closing the window reloads the member's expiry time from the server.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Tools;

namespace CylaNor
{
    /// <summary>
    /// Win_Payment2.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Win_Payment2
    {
        /// <summary>
        /// Set after the first successful bank-transfer registration, so later clicks on the
        /// confirm text do nothing.
        /// </summary>
        bool Clicker = false;
        public Model.Charge Charge { get; set; }
        public Win_Payment2(Model.Charge charge, string ChargeType)
        {
            this.InitializeComponent();

            this.Charge = charge;


            // Any ChargeType other than "Money" or "Alipay" fills nothing and leaves both panels
            // as the XAML sets them.
            if (ChargeType == "Money")
            {
                gd_Money.Visibility = Visibility.Visible;
                gd_Alipay.Visibility = Visibility.Collapsed;

                Newtonsoft.Json.Linq.JObject joResult = Module_Main.GET_MoneyInfo();
                if (joResult != null)
                {
                    tblk_Bank.Text = joResult["diposit_bank"].ToString();
                    tblk_BankNum.Text = joResult["diposit_account"].ToString();
                    tblk_BankName.Text = joResult["account_holder"].ToString();
                    tblk_BankCost.Text = charge.pc_price_kr;
                }
            }
            if (ChargeType == "Alipay")
            {
                // Alipay registers the payment as soon as the window opens, with the member's name
                // as payer; bank mode waits for the user to click.
                Module_Main.INPUT_PaymentRegi(this.Charge, "ALIPAY", Module_Main.MyInfo.m_name);

                gd_Money.Visibility = Visibility.Collapsed;
                gd_Alipay.Visibility = Visibility.Visible;

                Newtonsoft.Json.Linq.JObject joResult = Module_Main.GET_MoneyInfo();
                if (joResult != null)
                {
                    // The image URI is the concatenation of METHOD, HOST and the returned "alipay"
                    // value.
                    img_AlipayQRCODE.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(Module_Main.METHOD + Module_Main.HOST + joResult["alipay"].ToString()));
                }
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void Bt_Charge_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(Module_Main.RealTalkLink);
        }

        private void IMG_CLOSE_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void IMG_Katalk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start(Module_Main.KaKaoLink);
        }

        private void IMG_Wechat_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start(Module_Main.WechatLink);
        }

        private void IMG_LiveChat_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start(Module_Main.RealTalkLink);
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.TextBox tb = sender as System.Windows.Controls.TextBox;

            // An empty box and the placeholder are treated alike, so the user always starts typing
            // into a blank field.
            if (tb.Text.Equals(String.Empty) || tb.Text.Equals("입금자명을 반드시 입력하여 주세요."))
                tb.Text = String.Empty;
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.TextBox tb = sender as System.Windows.Controls.TextBox;

            // Puts the placeholder back when the user leaves the box blank.
            if (tb.Text.Equals(String.Empty) || tb.Text.Equals("입금자명을 반드시 입력하여 주세요."))
                tb.Text = "입금자명을 반드시 입력하여 주세요.";
        }

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The placeholder counts as no name, so registration is refused until a real name is
            // typed.
            if (tb_ChargeName.Text.Equals(String.Empty) || tb_ChargeName.Text.Equals("입금자명을 반드시 입력하여 주세요."))
            {
                Module_Main.ShowMessageBox("CylaNor", "입금자명을 입력해주세요.");
                return;
            }

            // Checked only after the name passes, so a rejected attempt does not lock out later
            // tries.
            if (Clicker) return;
            Module_Main.INPUT_PaymentRegi(this.Charge, "ACCOUNT", tb_ChargeName.Text);
            Clicker = true;

            ((System.Windows.Controls.TextBlock)sender).Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Gray);

            // Shown only on the first successful click, because repeat clicks return at the
            // Clicker check.
            Module_Main.ShowMessageBox("CylaNor", "입금요청이 완료되었습니다. 실시간상담을 이용하시면 더욱 빠르게 처리됩니다.");
        }

        private void Window_Closed(object sender, EventArgs e)
        {

            // Reloads the member info, passing true, and copies only the expiry time into MyInfo,
            // so other screens read the refreshed value.
            Newtonsoft.Json.Linq.JObject joResult = Module_Main.GET_MYInformation(true);
            if (joResult != null)
            {
                Module_Main.MyInfo.m_expire_datetime = joResult["m_expire_datetime"].ToString();
            }
        }
    }
}
