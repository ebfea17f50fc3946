/*
 * Runs a two-step sign-up window: a terms page with three consent boxes, an optional full-text
 * view of each term, and a member form that is shown only after all three boxes are ticked.
 * Exactly one of the three panels gd_Reg1, gd_AgreeDetailView and scv_Reg2 is made visible by each
 * navigation handler. Window_Loaded fills JOBJ_INFODATA with the term texts, and the detail
 * handlers read it later. Email verification is tracked only through bd_OK's visibility: sending a
 * code or editing the address hides it, a successful code check shows it, and Bt_Register_Click
 * refuses to submit while it is Hidden.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interop; 
using System.Windows.Input;

using System.ComponentModel;                // PropertyChangedEventHandler
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace CylaNor
{
    /// <summary>
    /// Win_Register.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Win_Register 
    {
        private bool _AllAgreeSelect;                                               // 약관 전체동의 여부
        /// <summary>
        /// Filled once in Window_Loaded and read again by the three detail handlers, which
        /// therefore rely on the load having succeeded.
        /// </summary>
        private JObject JOBJ_INFODATA;                                              // 약관 정보 데이터

        /// <summary>
        /// Setting this pushes the same state to all three consent checkboxes, so the "all agree"
        /// border behaves as a master switch; ticking single boxes does not write back into this
        /// value.
        /// </summary>
        public bool AllAgreeSelect                                                  // (속성) 약관 전체동의 여부
        {
            get { return _AllAgreeSelect; }
            set { _AllAgreeSelect = value;
                //--- 동의안함일때
                if (AllAgreeSelect == false)
                {
                    chk_Agree1.IsChecked = chk_Agree2.IsChecked = chk_Agree3.IsChecked = false;
                }
                else
               {
                    chk_Agree1.IsChecked = chk_Agree2.IsChecked = chk_Agree3.IsChecked = true;
                }

               

                // Raised after the checkboxes are updated, so listeners see the boxes already in
                // the new state.
                OnPropertyChanged("AllAgreeSelect");
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Passes the property name through unchanged; a null handler list means no subscriber and
        /// nothing is raised.
        /// </summary>
        protected void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        /// <summary>
        /// Starts on the terms page with the other two panels collapsed, which is the same
        /// arrangement the detail-view close button restores.
        /// </summary>
        public Win_Register()
        {
            InitializeComponent();

            // Receives the value the flag holds at this moment, which is the default false because
            // nothing has set it yet.
            bd_AllAgreee.DataContext = AllAgreeSelect;



            gd_Reg1.Visibility = Visibility.Visible;
            gd_AgreeDetailView.Visibility = Visibility.Collapsed;

            scv_Reg2.Visibility = Visibility.Collapsed;
        }

        #region (이벤트) 닫기-----------------------
        private void IMG_CLOSE_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Close();
        }
        #endregion -------------------------------



        #region (이벤트) 창이 닫힐때 -----------------
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
        #endregion -------------------------------




        #region (이벤트) 창 키다운-------------------
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }
        #endregion -------------------------------






        #region (이벤트) 창 로드----------------------
        /// <summary>
        /// If the terms source returns null the window closes before any text is bound, so the rest
        /// of the window is never used without data.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            JOBJ_INFODATA = Module_Main.GET_Reg();
            if (JOBJ_INFODATA == null)
            {
                Close();
                return;
            }

            // Each of the three keys must be present, because ToString is called directly on the
            // indexer result.
            tb_Agree1.Text = JOBJ_INFODATA["di_terms"].ToString();
            tb_Agree2.Text = JOBJ_INFODATA["di_financial_information"].ToString();
            tb_Agree3.Text = JOBJ_INFODATA["di_personal_information"].ToString();
        }
        #endregion -------------------------------



        #region (이벤트) 창 마우스 다운----------------
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion -------------------------------



        #region (이벤트) 전체 체크 보더 체크 값 변경--------------------
        /// <summary>
        /// Toggles the master flag and recolours the border to match: blue background with white
        /// text when everything is agreed, white background with black text when it is not.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (AllAgreeSelect == true)
            {
                AllAgreeSelect = false;
                bd_AllAgreee.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
                tblk_AllAgree.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
            }
            else
            {
                AllAgreeSelect = true;
                bd_AllAgreee.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#339bfe"));

                tblk_AllAgree.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffffff"));
            }
        }
        #endregion


        #region (이벤트) 약관 이용동의 클릭----------------
        /// <summary>
        /// Switches to the detail panel and shows the subject label and the full text for the
        /// terms-of-use entry; the two handlers that follow do the same for their own keys.
        /// </summary>
        private void Tblk_Agree1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            gd_Reg1.Visibility = Visibility.Collapsed;
            gd_AgreeDetailView.Visibility = Visibility.Visible;

            scv_Reg2.Visibility = Visibility.Collapsed;

            tblk_AgreeDetailView.Text = tblk_Agree1subject.Text;
            tb_AgreeDetailView.Text = JOBJ_INFODATA["di_terms"].ToString();
        }
        #endregion


        #region (이벤트) 약관 결제 정보 동의 클릭----------------
        private void Tblk_Agree2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            gd_Reg1.Visibility = Visibility.Collapsed;
            gd_AgreeDetailView.Visibility = Visibility.Visible;

            scv_Reg2.Visibility = Visibility.Collapsed;

            tblk_AgreeDetailView.Text = tblk_Agree2subject.Text;
            tb_AgreeDetailView.Text = JOBJ_INFODATA["di_financial_information"].ToString();
        }
        #endregion


        #region (이벤트) 약관 개인정보 동의 클릭--------------------
        private void Tblk_Agree3_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            gd_Reg1.Visibility = Visibility.Collapsed;
            gd_AgreeDetailView.Visibility = Visibility.Visible;

            scv_Reg2.Visibility = Visibility.Collapsed;



            tblk_AgreeDetailView.Text = tblk_Agree3subject.Text;
            tb_AgreeDetailView.Text = JOBJ_INFODATA["di_personal_information"].ToString();
        }
        #endregion


        #region (이벤트) 약관 적용 버튼 클릭--------------------
        /// <summary>
        /// Advances to the member form only when all three boxes are ticked, whether that happened
        /// one by one or through the master border.
        /// </summary>
        private void Bt_Apply_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so comparing with true treats an indeterminate (null)
            // box as not ticked.
            if (chk_Agree1.IsChecked == true && chk_Agree2.IsChecked == true && chk_Agree3.IsChecked == true)
            {

                gd_Reg1.Visibility = Visibility.Collapsed;
                gd_AgreeDetailView.Visibility = Visibility.Collapsed;

                scv_Reg2.Visibility = Visibility.Visible;
            }

            else
            {
                Module_Main.ShowMessageBox("CylaNor", "이용약관에 모두 동의해주세요.", null, false);
            }
                
        }
        #endregion


        #region (이벤트) 약관 상세 화면 돌아가기--------------------
        /// <summary>
        /// Returns from the detail view to the terms page; the consent boxes keep whatever state
        /// they had.
        /// </summary>
        private void IMG_AgreeDetailView_Close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            gd_Reg1.Visibility = Visibility.Visible;
            gd_AgreeDetailView.Visibility = Visibility.Collapsed;

            scv_Reg2.Visibility = Visibility.Collapsed;
        }
        #endregion























        #region (이벤트) 회원가입 구성-------------------------
        /// <summary>
        /// Each text box uses its own hint string as a placeholder: focus clears the text only when
        /// it still equals the hint, and losing focus puts the hint back when the box is empty. The
        /// register check later treats the hint text as an empty field.
        /// </summary>
        private void Tb_REG2_ID_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb.Text.Equals("아이디 (영문6자이상)")) tb.Text = string.Empty;
        }

        private void Tb_REG2_ID_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            // Comparing with the hint as well as with empty means a box the user never typed in
            // keeps showing its hint after losing focus.
            if (tb.Text.Equals("아이디 (영문6자이상)") || tb.Text.Equals(string.Empty)) tb.Text = "아이디 (영문6자이상)";
        }

        private void Tb_REG2_PW_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb.Text.Equals("비밀번호를 입력해주세요. (6자 이상)")) tb.Text = string.Empty;
        }

        private void Tb_REG2_PW_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb.Text.Equals("비밀번호를 입력해주세요. (6자 이상)") || tb.Text.Equals(string.Empty)) tb.Text = "비밀번호를 입력해주세요. (6자 이상)";
        }

        private void Tb_REG2_PW2_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb.Text.Equals("비밀번호를 한번더 입력해주세요.")) tb.Text = string.Empty;
        }

        private void Tb_REG2_PW2_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb.Text.Equals("비밀번호를 한번더 입력해주세요.") || tb.Text.Equals(string.Empty)) tb.Text = "비밀번호를 한번더 입력해주세요.";
        }

        private void Tb_REG2_NAME_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb.Text.Equals("한글 2글자 이상 입력")) tb.Text = string.Empty;
        }

        private void Tb_REG2_NAME_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb.Text.Equals("한글 2글자 이상 입력") || tb.Text.Equals(string.Empty)) tb.Text = "한글 2글자 이상 입력";
        }

        private void Tb_REG2_EMAIL_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb.Text.Equals("인증을 받을 이메일 주소를 입력해주세요")) tb.Text = string.Empty;
        }

        private void Tb_REG2_EMAIL_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb.Text.Equals("인증을 받을 이메일 주소를 입력해주세요") || tb.Text.Equals(string.Empty)) tb.Text = "인증을 받을 이메일 주소를 입력해주세요";
        }

        /// <summary>
        /// A changed address voids an earlier confirmation, so only a verified address can be registered.
        /// </summary>
        private void Tb_REG2_EMAIL_TextChanged(object sender, TextChangedEventArgs e)
        {
            bd_OK.Visibility = Visibility.Hidden;
        }
        private void Tb_REG2_NUM_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb.Text.Equals("휴대폰번호를 입력해주세요 ( - 없이)")) tb.Text = string.Empty;
        }

        private void Tb_REG2_NUM_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb.Text.Equals("휴대폰번호를 입력해주세요 ( - 없이)") || tb.Text.Equals(string.Empty)) tb.Text = "휴대폰번호를 입력해주세요 ( - 없이)";
        }

        private void Tb_REG2_MESSENGERID_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb.Text.Equals("선택한 메신저의 아이디를 입력해주세요.")) tb.Text = string.Empty;
        }

        private void Tb_REG2_MESSENGERID_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb.Text.Equals("선택한 메신저의 아이디를 입력해주세요.") || tb.Text.Equals(string.Empty)) tb.Text = "선택한 메신저의 아이디를 입력해주세요.";
        }
        #endregion ---------------------------


        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, each one showing a message
        /// and most of them moving focus to the field at fault. Only when every check passes are
        /// the values sent to Module_Main.SET_REGI.
        /// </summary>
        private void Bt_Register_Click(object sender, RoutedEventArgs e)
        {
            // Runs before the placeholder checks, so if neither password box was touched, their
            // two different hint texts fail here as a mismatch, not as a missing field.
            if (tb_REG2_PW.Text != tb_REG2_PW2.Text)
            {
                Module_Main.ShowMessageBox("CylaNor", "비밀번호와 비밀번호 확인란이 맞지않습니다. 확인해주세요.", null, false);

                
                return;
            }

            // At least one messenger must be ticked; the three Checked handlers below keep it to
            // one at a time.
            if (chk_REG2_Messenger1.IsChecked == false && chk_REG2_Messenger2.IsChecked == false && chk_REG2_Messenger3.IsChecked == false)
            {
                Module_Main.ShowMessageBox("CylaNor", "메신져를 선택해주세요.", null, false);
                return;
            }



            bool chk;
            string id = tb_REG2_ID.Text;
            string pw = tb_REG2_PW.Text;
            string pw2 = tb_REG2_PW2.Text;
            string name = tb_REG2_NAME.Text;
            string email = tb_REG2_EMAIL.Text;
            string num = tb_REG2_NUM.Text;
            string messengertype = string.Empty;
            string messengerid = tb_REG2_MESSENGERID.Text;

            // These fields have no input in this form and are sent with fixed values: empty
            // strings, plus the constant in timezone.
            string zipcode = "";
            string timezone = "01001000";
            string addr1 = "";
            string addr2 = "";
            string promotion = "";

            // The length checks also pass for untouched boxes whose hint is long enough. For
            // example, the ID hint is 12 characters, so it clears the 6-character minimum and is
            // caught later by StringChecker.
            if (id.Length < 6)
            {
                Module_Main.ShowMessageBox("CylaNor", "아이디는 영문 6자 이상 입력해주세요.", null, false);

                tb_REG2_ID.Focus();
                return;
            }
            else if (pw.Length < 6)
            {
                Module_Main.ShowMessageBox("CylaNor", "비밀번호는 영문 6자 이상 입력해주세요.", null, false);

                tb_REG2_PW.Focus();
                return;
            }
            else if (name.Length < 2)
            {
                Module_Main.ShowMessageBox("CylaNor", "이름은 한글 2자 이상 입력해주세요.", null, false);

                tb_REG2_NAME.Focus();
                return;
            }
            else if (tb_REG2_EMAIL.Text.Equals(string.Empty) || tb_REG2_EMAIL.Text.Equals("인증을 받을 이메일 주소를 입력해주세요"))
            {
                Module_Main.ShowMessageBox("CylaNor", "이메일 주소를 입력해주세요.", null, false);

                tb_REG2_EMAIL.Focus();
                return;
            }
            else if ((tb_EG2_EMAILCERT.Text.Equals(string.Empty) || tb_EG2_EMAILCERT.Text.Equals("인증번호를 입력해주세요.")))
            {
                Module_Main.ShowMessageBox("CylaNor", "인증번호를 입력해주세요.", null, false);

                tb_EG2_EMAILCERT.Focus();
                return;
            }
            else if(bd_OK.Visibility == Visibility.Hidden)
            {
                Module_Main.ShowMessageBox("CylaNor", "인증을 해주세요.", null, false);

                tb_EG2_EMAILCERT.Focus();
                return;
            }

            // If more than one box were somehow checked, the later assignment wins, so the third
            // messenger takes priority over the second, and the second over the first.
            if (chk_REG2_Messenger1.IsChecked == true)
            {
                messengertype = "05000300";
            }
            if (chk_REG2_Messenger2.IsChecked == true)
            {
                messengertype = "05000100";
            }
            if (chk_REG2_Messenger3.IsChecked == true)
            {
                messengertype = "05000200";
            }



            // Catches any field still holding its hint text or left empty, including the phone
            // number, which has no length check above.
            if (!StringChecker(id, "아이디 (영문6자이상)", tb_REG2_ID)) return;
            if (!StringChecker(pw, "비밀번호를 입력해주세요. (6자 이상)", tb_REG2_PW)) return;
            if (!StringChecker(pw2, "비밀번호를 한번더 입력해주세요.", tb_REG2_PW2)) return;
            if (!StringChecker(name, "한글 2글자 이상 입력", tb_REG2_NAME)) return;
            if (!StringChecker(email, "인증을 받을 이메일 주소를 입력해주세요", tb_REG2_EMAIL)) return;
            if (!StringChecker(num, "휴대폰번호를 입력해주세요 ( - 없이)", tb_REG2_NUM)) return;
            // Whichever messenger is ticked, its ID is required and sent.
            if (!StringChecker(messengerid, "선택한 메신저의 아이디를 입력해주세요.", tb_REG2_MESSENGERID)) return;


            // The window closes only when registration reports success; on failure the form stays
            // open with everything the user entered.
            chk = Module_Main.SET_REGI(id, pw, name, email, num, messengertype, messengerid, zipcode, timezone, addr1, addr2, promotion);

            if(chk)
                this.Close();
        }


        /// <summary>
        /// Treats a value as missing when it equals the box's hint text or is empty, shows one
        /// shared message, and moves focus to the given box.
        /// </summary>
        private bool StringChecker(string param, string comftext, TextBox tb)
        {
            if (param.Equals(comftext) || param.Equals(string.Empty))
            {

                Module_Main.ShowMessageBox("CylaNor", "회원가입 필수정보를 입력해주세요.", null, false);

                tb.Focus();
                return false;
            }
            else
                return true;
        }





        #region (이벤트) 메신저 선택--------------------
        /// <summary>
        /// The three Checked handlers clear the other two boxes so the checkboxes act like a radio
        /// group; clearing a box fires only its Unchecked event, so these handlers do not call each
        /// other.
        /// </summary>
        private void Chk_REG2_Messenger1_Checked(object sender, RoutedEventArgs e)
        {
            chk_REG2_Messenger2.IsChecked = false;
            chk_REG2_Messenger3.IsChecked = false;
        }

        private void Chk_REG2_Messenger2_Checked(object sender, RoutedEventArgs e)
        {
            chk_REG2_Messenger1.IsChecked = false;
            chk_REG2_Messenger3.IsChecked = false;
        }

        private void Chk_REG2_Messenger3_Checked(object sender, RoutedEventArgs e)
        {
            chk_REG2_Messenger1.IsChecked = false;
            chk_REG2_Messenger2.IsChecked = false;
        }

        /// <summary>
        /// Scrolls the form directly by the wheel delta and marks the event handled, so child
        /// controls inside the viewer do not take the wheel.
        /// </summary>
        private void Scv_Reg2_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer sv = (ScrollViewer)sender;
            // A positive delta (wheel away from the user) lowers the offset. For example, an
            // offset of 300 with a delta of -120 becomes 420, moving the content down one step.
            sv.ScrollToVerticalOffset(sv.VerticalOffset - e.Delta);
            e.Handled = true;
        }
        private void Tb_EG2_EMAILCERT_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        private void Tb_EG2_EMAILCERT_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Asks the server to send a code to the entered address; the confirmation message appears
        /// only when that call returns true.
        /// </summary>
        private void Bt_EMAILCERT_Click(object sender, RoutedEventArgs e)
        {
            if (tb_REG2_EMAIL.Text.Equals(string.Empty) || tb_REG2_EMAIL.Text.Equals("인증을 받을 이메일 주소를 입력해주세요"))
            {
                Module_Main.ShowMessageBox("CylaNor", "이메일 주소를 입력해주세요.", null, false);

                tb_REG2_EMAIL.Focus();

                return;
            }
            if (Module_Main.mobilememberEMAILConfirm(tb_REG2_EMAIL.Text))
                Module_Main.ShowMessageBox("CylaNor", "이메일 전송을 완료하였습니다.", null, false);



            // Runs whether or not sending succeeded, so asking for a new code always cancels an
            // earlier verification.
            bd_OK.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// Verifies the entered code against the address currently in the email box; bd_OK is made
        /// visible only on success, and that is what unlocks registration.
        /// </summary>
        private void Bt_EMAILVERTY_Click(object sender, RoutedEventArgs e)
        {

            if (tb_EG2_EMAILCERT.Text.Equals(string.Empty) || tb_EG2_EMAILCERT.Text.Equals("인증번호를 입력해주세요."))
            {
                Module_Main.ShowMessageBox("CylaNor", "인증번호를 입력해주세요.", null, false);

                tb_EG2_EMAILCERT.Focus();

                return;
            }

            // Uses the live email text, and the TextChanged handler hides bd_OK again if that
            // address is edited afterwards.
            if (Module_Main.setmobileOTPMemberCheck(tb_REG2_EMAIL.Text, tb_EG2_EMAILCERT.Text))
            {
                bd_OK.Visibility = Visibility.Visible;
                Module_Main.ShowMessageBox("CylaNor", "인증이 완료되었습니다.", null, false);
            }
        }
        #endregion ------------------------
    }
}
