using System;
using System.Windows;
using CylaNor.Model;

namespace CylaNor
{
    /// <summary>
    /// Card payment: the request is registered as ZEROPAY and the API's answer shown.
    /// </summary>
    public partial class Win_Payment : Window
    {
        public Charge Charge { get; set; }

        public Win_Payment(Charge charge, string chargeType)
        {
            InitializeComponent();
            Charge = charge;
            tblk_Product.Text = charge.pc_name + " " + charge.pc_price_kr + "원";
            tblk_Result.Text = Module_Main.INPUT_PaymentRegi(charge, "ZEROPAY", Module_Main.MyInfo.m_name) ?? "결제요청에 실패하였습니다. 잠시후 다시 시도해주세요.";
        }

        private void Bt_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Reloads the expiry, as Win_Payment2 does.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            Newtonsoft.Json.Linq.JObject joResult = Module_Main.GET_MYInformation(true);
            if (joResult != null)
                Module_Main.MyInfo.m_expire_datetime = joResult["m_expire_datetime"].ToString();
        }
    }
}
