/*
 * Hosts the settings panel and the update-history panel, toggled by clicking their headers, which
 * show one panel with its underline and collapse the other. Four checkboxes load from and write
 * straight back to the shared Module_Main.EnvironmentInfo object, which is also the data context
 * of the settings grid. The update list comes from Module_Main.GET_UpdateList, and an update
 * button appears when its first entry's version differs from the running ProductVersion. Clicking
 * the close image closes the window held in MainWindow._win_SubContent and clears that static
 * reference.
 */
using CylaNor;
using CylaNor.Model;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CylaNor
{
    /// <summary>
    /// UCTL_Setting.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UCTL_Setting : UserControl
    {
        private ObservableCollection<UpdateContent> OVC_UpdateContent { get; set; }

        public UCTL_Setting(Win_SubContent win_SubContent)
        {
            InitializeComponent();

            // Opens on the settings panel, the same state Bd_Setting_MouseLeftButtonDown sets.
            bd_Line.Visibility = gd_Setting.Visibility = Visibility.Visible;
            bd_Line2.Visibility = scv_Update.Visibility = Visibility.Collapsed;

            OVC_UpdateContent = Module_Main.GET_UpdateList();
            lbx_UpdateList.ItemsSource = OVC_UpdateContent;

            tblk_Ver.Text = "ver. " + Module_Main.ProductVersion;
            // Only the first entry is compared, after stripping the "ver. " prefix and spaces, so
            // "ver. 1.2.0" becomes "1.2.0". Any mismatch, older or newer, shows the button.
            if (OVC_UpdateContent[0].di_app_ver.Replace("ver. ", "").Trim() != Module_Main.ProductVersion.Trim()) 
            {
                bt_Update.Visibility = Visibility.Visible;
                tblk_Comment.Text = "이전버전입니다.";
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) 
        {                   
            // Setting IsChecked to a different value raises the Checked or Unchecked handlers
            // below, which write that same value back to EnvironmentInfo.
            chk_AutoStart.IsChecked = Module_Main.EnvironmentInfo.AutoStart;
            chk_AutoLogin.IsChecked = Module_Main.EnvironmentInfo.AutoLogin;
            chk_3DayAlam.IsChecked = Module_Main.EnvironmentInfo.Auto3DayAlarm;
            chk_AutoStealth.IsChecked = Module_Main.EnvironmentInfo.AutoStealth;
            gd_Setting.DataContext = Module_Main.EnvironmentInfo;
        }

        #region ▶ 서브컨텐츠 윈도우 :  종료

        private void IMG_CLOSE_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MainWindow._win_SubContent != null)
                MainWindow._win_SubContent.Close(); 
            // Cleared even when already null, so the static field never points at a closed window.
            MainWindow._win_SubContent = null;
        }
        #endregion

        #region ▶ 서브메뉴 : 설정, 정보

        private void Bd_Setting_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bd_Line.Visibility = gd_Setting.Visibility = Visibility.Visible;
            bd_Line2.Visibility = scv_Update.Visibility = Visibility.Collapsed;
        }

        private void Bd_Info_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bd_Line.Visibility = gd_Setting.Visibility = Visibility.Collapsed;
            bd_Line2.Visibility = scv_Update.Visibility = Visibility.Visible;
        }
        #endregion

        #region ▶ 접속 설정 

        /// <summary>
        /// Each option is stored in EnvironmentInfo the moment its box is checked; the matching
        /// Unchecked handlers further down store false.
        /// </summary>
        private void Chk_AutoStart_Checked(object sender, RoutedEventArgs e)
        { Module_Main.EnvironmentInfo.AutoStart = true; }
        private void Chk_AutoLogin_Checked(object sender, RoutedEventArgs e)
        { Module_Main.EnvironmentInfo.AutoLogin = true; }
        private void Chk_3DayAlam_Checked(object sender, RoutedEventArgs e)
        { Module_Main.EnvironmentInfo.Auto3DayAlarm = true; }
        private void Chk_AutoStealth_Checked(object sender, RoutedEventArgs e)
        { Module_Main.EnvironmentInfo.AutoStealth = true; }
        #endregion

        #region ▶ 호환성 설정 

        private void Bt_Update_Click(object sender, RoutedEventArgs e)
        {
            Module_Main.Update(true);
        }
        private void Scv_Update_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scv = (ScrollViewer)sender;
            // A wheel notch reports Delta 120 upward, so subtracting it scrolls up by 120 offset
            // units. Marking the event handled stops the default scroll from also moving the view.
            scv.ScrollToVerticalOffset(scv.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        private void Chk_AutoStart_Unchecked(object sender, RoutedEventArgs e)
        { Module_Main.EnvironmentInfo.AutoStart = false; }
        private void Chk_AutoLogin_Unchecked(object sender, RoutedEventArgs e)
        { Module_Main.EnvironmentInfo.AutoLogin = false; }
        private void Chk_3DayAlam_Unchecked(object sender, RoutedEventArgs e)
        { Module_Main.EnvironmentInfo.Auto3DayAlarm = false; }
        private void Chk_AutoStealth_Unchecked(object sender, RoutedEventArgs e)
        { Module_Main.EnvironmentInfo.AutoStealth = false; }

        #endregion

    }
}
