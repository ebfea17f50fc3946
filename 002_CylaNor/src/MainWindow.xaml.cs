using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Tools;

namespace CylaNor
{
    /// <summary>
    /// The start window: the login panel, and after a login the main view in CTC.
    /// </summary>
    public partial class MainWindow : Window
    {
        public static MainWindow _MainWindow;
        public static Win_SubContent _win_SubContent;
        public static UCTL_MainView UCTL_MainView;
        public static ContentControl CTC;

        public MainWindow()
        {
            InitializeComponent();
            _MainWindow = this;
            CTC = CC_Main;
        }

        /// <summary>
        /// "/autostart" is the argument of the Run value that starts the program with Windows:
        /// it then starts minimized.
        /// </summary>
        public static void HandleParameter(string[] args)
        {
            if (args.Contains("/autostart"))
                _MainWindow.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Answers the running copy's signal (message 999 with 181818 in both parameters) by
        /// showing and activating the window.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == 999 && wParam == (IntPtr)181818 && lParam == (IntPtr)181818)
            {
                Show();
                WindowState = WindowState.Normal;
                Activate();
                handled = true;
            }
            return IntPtr.Zero;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            tb_ID.Text = Module_Main.EnvironmentInfo.LoginID;
            if (Module_Main.EnvironmentInfo.AutoLogin && Module_Main.EnvironmentInfo.LoginPW != "")
                LOGIN(Module_Main.EnvironmentInfo.LoginID, Module_Main.EnvironmentInfo.LoginPW);
        }

        private void LOGIN(string id, string pw)
        {
            if (!Module_Main.GET_Login(id, pw))
                return;

            UCTL_MainView = new UCTL_MainView();
            CTC.Content = UCTL_MainView;
            CTC.Visibility = Visibility.Visible;
            gd_Login.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Back to the login panel: the sub window closes and the main view is dropped.
        /// </summary>
        public void SHOW_Login()
        {
            if (_win_SubContent != null)
                _win_SubContent.Close();
            _win_SubContent = null;
            UCTL_MainView = null;
            CTC.Content = null;
            CTC.Visibility = Visibility.Collapsed;
            pb_PW.Password = "";
            gd_Login.Visibility = Visibility.Visible;
        }

        private void Bt_Login_Click(object sender, RoutedEventArgs e)
        {
            if (tb_ID.Text.Trim() == "" || pb_PW.Password == "")
            {
                Module_Main.ShowMessageBox("CylaNor", "아이디와 비밀번호를 입력해주세요.");
                return;
            }
            LOGIN(tb_ID.Text.Trim(), pb_PW.Password);
        }

        private void Pb_PW_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                Bt_Login_Click(sender, e);
        }

        private void Tblk_Register_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            new Win_Register { Owner = this }.ShowDialog();
        }

        private void Tblk_SearchIDPW_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            new Win_SearchIDPW { Owner = this }.ShowDialog();
        }

        private void Bt_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                ContorlsEvent.ReleaseCapture();
                ContorlsEvent.SendMessage(new WindowInteropHelper(this).Handle, ContorlsEvent.WM_NCLBUTTONDOWN, ContorlsEvent.HT_CAPTION, 0);
            }
        }
    }
}
