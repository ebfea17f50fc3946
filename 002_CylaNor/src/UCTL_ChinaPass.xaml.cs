using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CylaNor.Model;

namespace CylaNor
{
    /// <summary>
    /// The China servers of the current mode; a double click connects, as in the server list.
    /// </summary>
    public partial class UCTL_ChinaPass : UserControl
    {
        private static readonly string[] ChinaCodes = { "CN", "LIENTONG", "TTAENSIN", "IDONG" };
        private Win_SubContent win_SubContent;

        public UCTL_ChinaPass(Win_SubContent win_SubContent)
        {
            InitializeComponent();
            this.win_SubContent = win_SubContent;
            tblk_Title.Text = Module_Main.EnvironmentInfo.ConnectMode + " China Pass";
            lbx_ServerList.ItemsSource = Module_Main.Get_ALLServerList()
                .Where(x => ChinaCodes.Contains(x.s_country_code) && x.s_server_type == Module_Main.EnvironmentInfo.ConnectMode && x.s_state != "N").ToList();
        }

        private void Lbx_ServerList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Server server = (Server)lbx_ServerList.SelectedItem;
            if (server == null)
                return;
            if (MessageBox.Show("해당 서버로 접속하시겠습니까?", "확인", MessageBoxButton.YesNo) == MessageBoxResult.No)
                return;
            if (UCTL_MainView.Thr_Connect != null && UCTL_MainView.Thr_Connect.IsAlive)
            {
                MessageBox.Show("처리중 입니다. 잠시만 기다려주세요.");
                return;
            }

            UCTL_MainView.Thr_Connect = new Thread(() => Module_Main.ConnectVPN(server.s_server_type, server)) { IsBackground = true };
            UCTL_MainView.Thr_Connect.Start();
        }

        private void Bt_Close_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow._win_SubContent != null)
                MainWindow._win_SubContent.Close();
            MainWindow._win_SubContent = null;
        }
    }
}
