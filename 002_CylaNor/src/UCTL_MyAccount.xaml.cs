/*
 * Shows the signed-in user's account screen with three tabs (profile, payment history, password
 * change) and fills each from Module_Main. The constructor hides every tab and shows the loading
 * grid; after the window's first render, the profile is loaded and DataContext is set to this
 * control. Switching tabs first checks Thr_Loader, the busy flag that all three tab handlers
 * share. The profile tab reloads on a background thread, while the other two tabs run inline on
 * the UI thread. Every control write inside the loaders goes through Dispatcher.Invoke, so those
 * loaders can be called from either thread.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace CylaNor
{
    /// <summary>
    /// UCTL_MyAccount.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UCTL_MyAccount : UserControl
    {
        #region Variable.

        #region Screen Value.

        /// <summary>
        /// Backing field for TabStatus; assign through the property so that PropertyChanged is
        /// raised.
        /// </summary>
        public string _TabStatus; 

        #endregion

        /// <summary>
        /// Host window handed in by the constructor.
        /// </summary>
        Win_SubContent   win_SubContent;
        /// <summary>
        /// Profile-tab loader thread; while it is alive, every tab handler refuses to switch and
        /// shows a wait message instead.
        /// </summary>
        Thread           Thr_Loader;
        #endregion

        #region Property.

        /// <summary>
        /// Names the active tab: "Profile", "ChargeList" or "ChangePW". Each set raises
        /// PropertyChanged("TabStatus") for bindings.
        /// </summary>
        public string TabStatus
        {
            set
            {
                _TabStatus = value;
                OnPropertyChanged("TabStatus");
            }
            get
            {
                return _TabStatus;
            }
        }
        #endregion

        #region Constructor.
        public UCTL_MyAccount(Win_SubContent win_SubContent)
        {
            InitializeComponent();
            this.win_SubContent = win_SubContent;

            // Each underline border receives the string "Profile" as its DataContext at this
            // moment. Later TabStatus changes do not replace these DataContexts.
            TabStatus = "Profile";
            bd_Line.DataContext  = TabStatus;
            bd_Line2.DataContext = TabStatus;
            bd_Line3.DataContext = TabStatus;
            // Starts in the loading state: the loading grid is visible and every tab body and
            // underline is hidden until the first profile load ends.
            gd_Load.Visibility = Visibility.Visible;
            bd_Line.Visibility  = gd_Profile.Visibility   = Visibility.Hidden;
            bd_Line2.Visibility = scv_ChargeList.Visibility = Visibility.Hidden;
            bd_Line3.Visibility = gd_SearchPW.Visibility  = Visibility.Hidden;
        }
        #endregion

        #region Method.

        #region Event [UserControl_Loaded].
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            PresentationSource source = PresentationSource.FromVisual((Visual)sender);
            // Loading is deferred to the first ContentRendered, so the window has drawn its
            // loading grid before the profile fetch runs.
            source.ContentRendered += PresentationSource_ContentRendered;
        }
        #endregion

        private void PresentationSource_ContentRendered(object sender, EventArgs e)
        {
            ((PresentationSource)sender).ContentRendered -= PresentationSource_ContentRendered;
            SET_ProfileINFO();
            this.Dispatcher.Invoke(delegate {
                gd_Load.Visibility = Visibility.Hidden;
                bd_Line.Visibility = gd_Profile.Visibility = Visibility.Visible;
            });
            // DataContext is set only after the profile is shown, so bindings to this control
            // start resolving from here.
            this.DataContext = this;
        }

        #region SET_ProfileINFO.
        /// <summary>
        /// Reads the profile object and writes ID, phone, e-mail, expiry date, remaining days and
        /// plan name into the controls. A null result returns early and leaves every field as it
        /// was. A missing key makes ToString throw before the later fields are set.
        /// </summary>
        private void SET_ProfileINFO()
        {
            Newtonsoft.Json.Linq.JObject JOBJ = Module_Main.GET_MYInformation();
            if(JOBJ == null) return;
            this.Dispatcher.Invoke(delegate {
                        tblk_id.Text = JOBJ["m_id"].ToString();
                        tb_hp.Text = JOBJ["m_hp"].ToString();
                        tb_email.Text = JOBJ["m_email"].ToString();
                    });
            // "0000-00-00 00:00:00" marks an account with no expiry date. It is shown as
            // "0000-00-00" with "D - 0" instead of being parsed.
            if (JOBJ["m_expire_datetime"].ToString() != "0000-00-00 00:00:00")
                this.Dispatcher.Invoke(delegate {
                    tblk_ExpireTime.Text = DateTime.Parse(JOBJ["m_expire_datetime"].ToString()).ToString("yyyy-MM-dd");
                });
            else
                this.Dispatcher.Invoke(delegate {
                    tblk_ExpireTime.Text = "0000-00-00";
                });
            if (JOBJ["m_expire_datetime"].ToString() != "0000-00-00 00:00:00")
            {
                // Days are rounded up. An expiry 2.5 days ahead gives Ceiling(2.5) = 3, shown as
                // "D - 3". One 1.2 days past gives Ceiling(-1.2) = -1, which is below zero and
                // shown as "D - 0".
                double RemainDay = Math.Ceiling((DateTime.Parse(JOBJ["m_expire_datetime"].ToString()) - DateTime.Now).TotalDays);
                if (RemainDay < 0)
                    this.Dispatcher.Invoke(delegate
                    {
                        tblk_ExpireDay.Text = "D - 0";
                    });
                else
                    this.Dispatcher.Invoke(delegate {
                        tblk_ExpireDay.Text = "D - " + Math.Ceiling((DateTime.Parse(JOBJ["m_expire_datetime"].ToString()) - DateTime.Now).TotalDays).ToString();
                    });
            }
            else {
                this.Dispatcher.Invoke(delegate {
                    tblk_ExpireDay.Text = "D - 0";
                });
            }
            // Only the first entry of last_payment_info gives the plan name; with no payment the
            // plan stays empty.
            if (JOBJ["last_payment_info"] != null && JOBJ["last_payment_info"].HasValues)
                this.Dispatcher.Invoke(delegate {
                    tblk_MyPlan.Text = JOBJ["last_payment_info"][0]["pc_name"].ToString();
                });
        }
        #endregion

        #region SET_ChargeListINFO.
        /// <summary>
        /// Builds a new payment collection from the list and swaps it into lbx_ChargeList in one
        /// dispatcher call. A null list returns early, so the previously shown rows stay.
        /// </summary>
        private void SET_ChargeListINFO()
        {
            Newtonsoft.Json.Linq.JArray JArr = Module_Main.GET_MYPaymentList();
            if(JArr == null) return;

            ObservableCollection<Payment> OVC_Payment = new ObservableCollection<Payment>();
            foreach(var jlist in JArr )
            {
                try
                {
                    // A row missing any of the four keys throws on ToString. The general catch
                    // below drops that row and the loop goes on to the next entry.
                    Payment PM = new Payment();
                    PM.p_buyitem = jlist["pc_name"].ToString();
                    PM.p_itemtype = jlist["p_store_type"].ToString();
                    PM.p_purchasePrice = jlist["p_purchasePrice"].ToString();
                    PM.p_purchasetime = jlist["p_purchasetime"].ToString();
                    // ALIPAY rows take their price from pc_price_cn instead of p_purchasePrice.
                    // ACCOUNT and ZEROPAY store types are replaced with Korean display labels, and
                    // any other type is shown as received.
                    if (PM.p_itemtype == "ALIPAY") PM.p_purchasePrice = jlist["pc_price_cn"].ToString();
                    if (PM.p_itemtype == "ACCOUNT") PM.p_itemtype = "무통장입금";
                    if (PM.p_itemtype == "ZEROPAY") PM.p_itemtype = "카드결제";
                    OVC_Payment.Add(PM);
                }
                catch(ThreadAbortException){ break; }
                catch(Exception){ }
            }
            this.Dispatcher.Invoke(delegate {
                lbx_ChargeList.ItemsSource = OVC_Payment;
            });
        }
        #endregion

        #region Click Event.
        #region Bd_Profile_MouseLeftButtonDown.
        /// <summary>
        /// The only tab that loads off the UI thread. It queues the reset to the loading state,
        /// loads the profile on the worker, then shows the profile panel through a blocking Invoke.
        /// </summary>
        private void Bd_Profile_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Thr_Loader != null && Thr_Loader.IsAlive)
            {
                Module_Main.ShowMessageBox("CylaNor", "로드중입니다. 잠시만 기다려주세요.");
                return;
            }
            Thr_Loader = new Thread(delegate ()
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    TabStatus = "Profile";
                    gd_Load.Visibility = Visibility.Visible;
                    bd_Line.Visibility = gd_Profile.Visibility = Visibility.Hidden;
                    bd_Line2.Visibility = scv_ChargeList.Visibility = Visibility.Hidden;
                    bd_Line3.Visibility = gd_SearchPW.Visibility = Visibility.Hidden;
                }));
                SET_ProfileINFO();
                this.Dispatcher.Invoke(delegate {
                    gd_Load.Visibility = Visibility.Hidden;
                    bd_Line.Visibility = gd_Profile.Visibility = Visibility.Visible;
                });
            })
            { IsBackground = true };
            Thr_Loader.Start();
        }
        #endregion

        #region Bd_ChargeList_MouseLeftButtonDown.
        /// <summary>
        /// Runs entirely on the UI thread and does not set Thr_Loader. SET_ChargeListINFO is
        /// therefore called from the dispatcher thread, where its Invoke runs the assignment
        /// directly.
        /// </summary>
        private void Bd_ChargeList_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Thr_Loader != null && Thr_Loader.IsAlive)
            {
                Module_Main.ShowMessageBox("CylaNor", "로드중입니다. 잠시만 기다려주세요.");
                return;
            }
                TabStatus = "ChargeList";
                gd_Load.Visibility = Visibility.Visible;
                bd_Line.Visibility = gd_Profile.Visibility = Visibility.Hidden;
                bd_Line2.Visibility = scv_ChargeList.Visibility = Visibility.Hidden;
                bd_Line3.Visibility = gd_SearchPW.Visibility = Visibility.Hidden;
                SET_ChargeListINFO();
                gd_Load.Visibility = Visibility.Hidden;
                bd_Line2.Visibility = scv_ChargeList.Visibility = Visibility.Visible;
        }
        #endregion

        #region Bd_ChangePW_MouseLeftButtonDown.
        /// <summary>
        /// Hides the other tabs the same way as the payment tab, then shows the password panel
        /// gd_SearchPW with underline bd_Line3.
        /// </summary>
        private void Bd_ChangePW_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Thr_Loader != null && Thr_Loader.IsAlive)
            {
                Module_Main.ShowMessageBox("CylaNor", "로드중입니다. 잠시만 기다려주세요.");
                return;
            }
                TabStatus = "ChangePW";
                gd_Load.Visibility = Visibility.Visible;
                bd_Line.Visibility = gd_Profile.Visibility = Visibility.Hidden;
                bd_Line2.Visibility = scv_ChargeList.Visibility = Visibility.Hidden;
                bd_Line3.Visibility = gd_SearchPW.Visibility = Visibility.Hidden;
                SET_ChargeListINFO();
                gd_Load.Visibility = Visibility.Hidden;
                bd_Line3.Visibility = gd_SearchPW.Visibility = Visibility.Visible;
        }
        #endregion

        #region IMG_CLOSE_MouseLeftButtonDown.
        /// <summary>
        /// Closes the window held in MainWindow._win_SubContent, not the win_SubContent field.
        /// Nulling the static afterwards stops a second click from closing it again.
        /// </summary>
        private void IMG_CLOSE_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MainWindow._win_SubContent != null) MainWindow._win_SubContent.Close();
            MainWindow._win_SubContent = null;
        }
        #endregion

        #region Bt_ProfileApply_Click.
        /// <summary>
        /// Trims both inputs, so whitespace-only counts as empty. The e-mail is checked before the
        /// phone number, and they are passed to GET_UpdateInformation in phone-then-email order.
        /// </summary>
        private void Bt_ProfileApply_Click(object sender, RoutedEventArgs e)
        {
            string email      = tb_email.Text.Trim();
            string hp         = tb_hp.Text.Trim();
            if (email.Length < 1)
            {
                Module_Main.ShowMessageBox("CylaNor", "이메일이 빈칸입니다. 다시한번 확인해주세요.");
                return;
            }
            if (hp.Length < 1)
            {
                Module_Main.ShowMessageBox("CylaNor", "전화번호가 빈칸입니다. 다시한번 확인해주세요.");
                return;
            }

            Module_Main.GET_UpdateInformation(hp, email);
        }
        #endregion

        #region Lbx_ChargeList_MouseDoubleClick.
        private void Lbx_ChargeList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion

        #region Lbx_ChargeList_SelectionChanged.
        private void Lbx_ChargeList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        #endregion

        #region Lbx_ChargeList_KeyDown.
        private void Lbx_ChargeList_KeyDown(object sender, KeyEventArgs e)
        {
        }
        #endregion

        #endregion

        #region OnPropertyChanged.
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string property)
        {
            // Copies the delegate to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            var e = this.PropertyChanged;
            if (e != null)
            {
                e(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion

        #region MouseWheel.
        /// <summary>
        /// Scrolls by the raw wheel delta in device-independent units: one notch up, Delta = +120,
        /// moves the offset 120 up. Handled = true stops the bubbling MouseWheel, so nothing else
        /// on the route scrolls as well.
        /// </summary>
        private void Scv_ChargeList_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scv = (ScrollViewer)sender;
            scv.ScrollToVerticalOffset(scv.VerticalOffset - e.Delta);
            e.Handled = true;
        }
        #endregion

        #region Event Method.

        #region Tblk_Logout_MouseLeftButtonDown.
        private void Tblk_Logout_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion

        #region Bt_SearchPW_Click.
        /// <summary>
        /// Validates in a fixed order and stops at the first failure, moving focus to the relevant
        /// box. A box still showing its hint text counts as empty. The entered current password
        /// must equal Module_Main.MyInfo.m_pw, and the new password must be at least 3 characters
        /// ("abc" passes, "ab" fails) and match the confirmation.
        /// </summary>
        private void Bt_SearchPW_Click(object sender, RoutedEventArgs e)
        {
            if (tb_ChangePW_INITPW.Text.Equals(String.Empty) || tb_ChangePW_INITPW.Text.Equals("현재 비밀번호를 입력해주세요."))
            {
                Module_Main.ShowMessageBox("CylaNor", "현재 비밀번호가 공란입니다. 현재 비밀번호를 입력해주세요.");
                tb_ChangePW_INITPW.Focus();
                return;
            }
            if (tb_ChangePW_ChangePW1.Text.Equals(String.Empty) || tb_ChangePW_ChangePW1.Text.Equals("비밀번호를 입력해주세요."))
            {
                Module_Main.ShowMessageBox("CylaNor", "변경할 비밀번호가 공란입니다. 비밀번호를 입력해주세요.");
                tb_ChangePW_ChangePW1.Focus();
                return;
            }
            if (tb_ChangePW_ChangePW2.Text.Equals(String.Empty) || tb_ChangePW_ChangePW2.Text.Equals("정확하게 일치하게 입력"))
            {
                Module_Main.ShowMessageBox("CylaNor", "확인용 비밀번호가 공란 입니다. 확인용 비밀번호를 입력해주세요.");
                tb_ChangePW_ChangePW2.Focus();
                return;
            }

            if (!Module_Main.MyInfo.m_pw.Equals(tb_ChangePW_INITPW.Text))
            {
                Module_Main.ShowMessageBox("CylaNor", "입력하신 현재 비밀번호가 로그인된 비밀번호와 일치하지 않습니다.");
                tb_ChangePW_ChangePW1.Focus();
                return;
            }
            if (tb_ChangePW_ChangePW1.Text.Length < 3)
            {
                Module_Main.ShowMessageBox("CylaNor", "변경할 비밀번호를 3자리 이상입력해주세요.");
                tb_ChangePW_ChangePW1.Focus();
                return;
            }
            if (!tb_ChangePW_INITPW.Text.Equals(Module_Main.MyInfo.m_pw))
            {
                Module_Main.ShowMessageBox("CylaNor", "입력하신 비밀번호와 현재 비밀번호가 일치하지않습니다. 다시한번 확인해주세요.");
                tb_ChangePW_INITPW.Focus();
                return;
            }
            if (!tb_ChangePW_ChangePW1.Text.Equals(tb_ChangePW_ChangePW2.Text))
            {
                Module_Main.ShowMessageBox("CylaNor", "변경할 비밀번호가 서로 일치하지않습니다. 다시한번 확인해주세요.");
                tb_ChangePW_ChangePW1.Focus();
                return;
            }
            // Only a true return reports success and clears all three boxes. On false, the entries
            // are left as typed.
            if (Module_Main.setPassEdit(tb_ChangePW_ChangePW1.Text, tb_ChangePW_ChangePW1.Text))
            {
                Module_Main.ShowMessageBox("CylaNor", "비밀번호가 성공적으로 변경되었습니다.");
                tb_ChangePW_INITPW.Text = tb_ChangePW_ChangePW1.Text = tb_ChangePW_ChangePW2.Text = String.Empty;
                tb_ChangePW_INITPW.Focus();
            }
        }
        #endregion

        #region Tb_ChangePW_INITPW_GotFocus.
        /// <summary>
        /// The three GotFocus/LostFocus pairs act as placeholders. Focus clears a box holding its
        /// hint, and leaving it empty puts the hint back. Bt_SearchPW_Click compares against these
        /// exact hint strings, so any hint change must be made in both places.
        /// </summary>
        private void Tb_ChangePW_INITPW_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox Tb = sender as TextBox;
            if (Tb.Text.Equals("현재 비밀번호를 입력해주세요.")) Tb.Text = String.Empty;
        }
        #endregion

        #region Tb_ChangePW_INITPW_LostFocus.
        private void Tb_ChangePW_INITPW_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox Tb = sender as TextBox;
            if (Tb.Text.Equals("현재 비밀번호를 입력해주세요.") || Tb.Text.Equals(String.Empty)) Tb.Text = "현재 비밀번호를 입력해주세요.";
        }
        #endregion

        #region Tb_ChangePW_ChangePW1_GotFocus.
        private void Tb_ChangePW_ChangePW1_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox Tb = sender as TextBox;
            if (Tb.Text.Equals("비밀번호를 입력해주세요.")) Tb.Text = String.Empty;
        }
        #endregion

        #region Tb_ChangePW_ChangePW1_LostFocus.
        private void Tb_ChangePW_ChangePW1_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox Tb = sender as TextBox;
            if (Tb.Text.Equals("비밀번호를 입력해주세요.") || Tb.Text.Equals(String.Empty)) Tb.Text = "비밀번호를 입력해주세요.";
        }
        #endregion

        #region Tb_ChangePW_ChangePW2_GotFocus.
        private void Tb_ChangePW_ChangePW2_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox Tb = sender as TextBox;
            if (Tb.Text.Equals("정확하게 일치하게 입력")) Tb.Text = String.Empty;
        }
        #endregion

        #region Tb_ChangePW_ChangePW2_LostFocus.
        private void Tb_ChangePW_ChangePW2_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox Tb = sender as TextBox;
            if (Tb.Text.Equals("정확하게 일치하게 입력") || Tb.Text.Equals(String.Empty)) Tb.Text = "정확하게 일치하게 입력";
        }
        #endregion

        #region Bt_Logout_Click.
        private void Bt_Logout_Click(object sender, RoutedEventArgs e)
        {
            // Logs out only when Yes is chosen; No closes the dialog with no change.
            if (MessageBox.Show("정말 로그아웃을 진행하시겠습니까?", "CylaNor", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                Module_Main.LogoutProcess();
            }
        }
        #endregion

        #endregion

        #region Payment Class.
        /// <summary>
        /// Row model for the payment list. All four values stay as strings, exactly as taken from
        /// the list entries after the store-type and price substitutions in SET_ChargeListINFO.
        /// </summary>
        protected class Payment
        {
            public string p_buyitem { get; set; }
            public string p_itemtype { get; set; }
            public string p_purchasePrice { get; set; }
            public string p_purchasetime { get; set; }
        }
        #endregion

        #endregion
    }
}
