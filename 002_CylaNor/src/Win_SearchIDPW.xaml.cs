/*
 * Window for recovering a forgotten account ID or password, with two panels switched by clicking
 * their headers. Text boxes use placeholder prompts: on focus a box still showing its prompt is
 * cleared, and on losing focus an empty box gets the prompt back. The search buttons treat an
 * empty box, or one still holding its prompt, as blank, show a message and refocus it; otherwise
 * they call Module_Main to look up the ID by email or to request a password reset.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CylaNor
{
    /// <summary>
    /// Win_SearchIDPW.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Win_SearchIDPW : Window
    {
        /// <summary>
        /// Opens on the ID panel; each panel is shown or collapsed together with its border,
        /// bd_Line or bd_Line2.
        /// </summary>
        public Win_SearchIDPW()
        {
            this.InitializeComponent();

            bd_Line.Visibility = gd_SearchID.Visibility = Visibility.Visible;
            bd_Line2.Visibility = gd_SearchPW.Visibility = Visibility.Collapsed;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
         
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void IMG_CLOSE_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void Bd_SearchID_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bd_Line.Visibility = gd_SearchID.Visibility = Visibility.Visible;
            bd_Line2.Visibility = gd_SearchPW.Visibility = Visibility.Collapsed;
        }

        private void Bd_SearchPW_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bd_Line.Visibility = gd_SearchID.Visibility = Visibility.Collapsed;
            bd_Line2.Visibility = gd_SearchPW.Visibility = Visibility.Visible;
        }

        private void Tb_REG2_PW2_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox currentTextBox = sender as TextBox;
            // The exact prompt string is compared, so it must match the one written back in
            // LostFocus.
            if (currentTextBox.Text.Equals("이메일을 입력해주세요."))
                currentTextBox.Text = string.Empty;
        }

        private void Tb_REG2_PW2_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox currentTextBox = sender as TextBox;

            if (currentTextBox.Text.Equals("이메일을 입력해주세요.") || currentTextBox.Text.Equals(string.Empty))
                currentTextBox.Text = "이메일을 입력해주세요.";
        }

        private void Bt_SearchID_Click(object sender, RoutedEventArgs e)
        {
            // A box holding only the prompt counts as empty.
            if (tb_REG2_PW2.Text.Equals(string.Empty) || tb_REG2_PW2.Text.Equals("이메일을 입력해주세요."))
            {
                Module_Main.ShowMessageBox("CylaNor", "이메일이 공란입니다. 이메일을 입력해주세요.", null, false);
                tb_REG2_PW2.Focus();
                return;
            }

            // Email is the only criterion; the other two arguments are passed empty, and whatever
            // string comes back is written into tb_REG2_ID.
            tb_REG2_ID.Text = Module_Main.GET_SearchAccount(tb_REG2_PW2.Text, "", "");

        }

        private void Tb_SearchPW_Name_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox currentTextBox = sender as TextBox;
            if (currentTextBox.Text.Equals("아이디를 입력해주세요."))
                currentTextBox.Text = string.Empty;
        }

        private void Tb_SearchPW_Name_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox currentTextBox = sender as TextBox;

            if (currentTextBox.Text.Equals("아이디를 입력해주세요.") || currentTextBox.Text.Equals(string.Empty))
                currentTextBox.Text = "아이디를 입력해주세요.";
        }

        private void Tb_SearchPW_Email_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox currentTextBox = sender as TextBox;
            // This box, named tb_SearchPW_Email, carries the phone-number prompt.
            if (currentTextBox.Text.Equals("전화번호를 입력해주세요."))
                currentTextBox.Text = string.Empty;
        }

        private void Tb_SearchPW_Email_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox currentTextBox = sender as TextBox;

            if (currentTextBox.Text.Equals("전화번호를 입력해주세요.") || currentTextBox.Text.Equals(string.Empty))
                currentTextBox.Text = "전화번호를 입력해주세요.";
        }

        /// <summary>
        /// Checks the ID box, then tb_SearchPW_Email (phone number), then tb_SearchPW_EmailJJ
        /// (email), stopping at the first blank one and focusing it.
        /// </summary>
        private void Bt_SearchPW_Click(object sender, RoutedEventArgs e)
        {
            if (tb_SearchPW_Name.Text.Equals(string.Empty) || tb_SearchPW_Name.Text.Equals("아이디를 입력해주세요."))
            {
                Module_Main.ShowMessageBox("CylaNor", "아이디가 공란입니다. 아이디를 입력해주세요.", null, false);
                tb_SearchPW_Name.Focus();
            }
            else if (tb_SearchPW_Email.Text.Equals(string.Empty) || tb_SearchPW_Email.Text.Equals("전화번호를 입력해주세요."))
            {
                Module_Main.ShowMessageBox("CylaNor", "전화번호가 공란입니다. 전화번호를 입력해주세요.", null, false);
                tb_SearchPW_Email.Focus();
            }
            else if (tb_SearchPW_EmailJJ.Text.Equals(string.Empty) || tb_SearchPW_EmailJJ.Text.Equals("이메일 주소를 입력해주세요."))
            {
                Module_Main.ShowMessageBox("CylaNor", "이메일이 공란입니다. 이메일 주소를 입력해주세요.", null, false);
                tb_SearchPW_EmailJJ.Focus();
            }
            else if (Module_Main.mobilememberPW(tb_SearchPW_EmailJJ.Text, tb_SearchPW_Name.Text, tb_SearchPW_Email.Text).Equals(string.Empty))
            {
                // Arguments go as email, ID, phone; the sent notice appears only when the call
                // returns an empty string, and any other result shows nothing here.
                Module_Main.ShowMessageBox("CylaNor", "입력하신 이메일로 변경된 비밀번호를 발송하였습니다.", null, false);
            }


        }

        private void Tb_SearchPW_Email_GotFocus_1(object sender, RoutedEventArgs e)
        {

        }

        private void Tb_SearchPW_EmailJJ_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox currentTextBox = sender as TextBox;
            if (currentTextBox.Text.Equals("이메일 주소를 입력해주세요."))
                currentTextBox.Text = string.Empty;
        }

        private void Tb_SearchPW_EmailJJ_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox currentTextBox = sender as TextBox;

            if (currentTextBox.Text.Equals("이메일 주소를 입력해주세요.") || currentTextBox.Text.Equals(string.Empty))
                currentTextBox.Text = "이메일 주소를 입력해주세요.";
        }
    }
}
