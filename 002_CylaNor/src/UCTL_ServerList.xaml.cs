/*
 * A WPF user control that shows servers in three lists plus a search list and starts connections
 * from them. Bind_ServerList rebuilds Module_Main.DIC_Server from Module_Main.DIC_Servers. For
 * each of the three keys it keeps only servers whose s_state is not "N" and whose s_server_type
 * equals the current ConnectMode, then binds the lists and applies the country filter or search
 * text. The refresh button runs Module_Main.Refresh_ServerList on a background thread held in
 * UCTL_MainView.Thr_GETServerList and then calls Bind_ServerList, which is why its UI work goes
 * through the Dispatcher. Selection handlers write SelectedServer, and the double-click handlers
 * read it and start Module_Main.ConnectVPN on the shared UCTL_MainView.Thr_Connect thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CylaNor.Model;

namespace CylaNor
{
    /// <summary>
    /// UCTL_ServerList.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UCTL_ServerList : UserControl
    {
        /// <summary>
        /// Written by the list SelectionChanged handlers and by Image_MouseLeftButtonDown, and read
        /// by the double-click handlers as the connection target; rebinding the lists does not
        /// reset it.
        /// </summary>
        public Server SelectedServer { get; set; }

        /// <summary>
        /// Maps each combo box label to the value compared with Server.s_country_code. Keys must
        /// stay distinct, because a duplicate throws when the control is constructed. The first
        /// entry fills combo index 0, which the code treats as the show-all case, so its value is
        /// never looked up.
        /// </summary>
        private Dictionary<string, string> DIC_Country = new Dictionary<string, string>()
        {
            {"전체", "ALL"},
            {"한국", "KR"},
            {"일본", "JP"},
            {"중국", "CN"},
            {"미국", "US"},
            {"홍콩", "HK"},
            {"게임", "GAME"},
            {"SSR", "SSR"},
            {"유튜브", "YOUTUBE"},
            {"4K", "RK"},
            {"호주", "AU"},
            {"뉴질랜드", "NZ"},
            {"캐나다", "CA"},
            {"맥시코", "MX"},
            {"브라질", "BR"},
            {"아르헨티나", "AR"},
            {"리엔통", "LIENTONG"},
            {"땐신", "TTAENSIN"},
            {"이동", "IDONG"},
            {"남아메리카공화국", "ZA"},
            {"모로코", "MA"},
            {"이집트", "EG"},
            {"사우디아라비아", "SA"},
            {"아랍에미리트", "AE"},
            {"이스라엘", "IL"},
            {"네덜란드", "NL"},
            {"영국", "GB"},
            {"독일", "DE"},
            {"프랑스", "FR"},
            {"이탈리아", "IT"},
            {"스위스", "CH"},
            {"말레이시아", "MY"},
            {"싱가폴", "SG"},
            {"인도", "ID"},
            {"터키", "TR"},
            {"러시아", "RU"},
            {"베트남", "VN"},
            {"태국", "TH"},
            {"대만", "TW"},
            {"기타", "ETC"}
        };
        
        private Win_SubContent win_SubContent;
        /// <summary>
        /// Holds only the window opened by the latest Bt_PingTest_Click.
        /// </summary>
        private Win_PingTest _win_PingTest;
        
        public UCTL_ServerList(Win_SubContent win_SubContent)
        {
            InitializeComponent();

            foreach (var pair in DIC_Country)
                cbb_Country.Items.Add(pair.Key);
            // Starting on index 0 makes Bind_ServerList below take the branch that shows the three
            // lists.
            cbb_Country.SelectedIndex = 0;

            // Bind_ServerList runs before win_SubContent is assigned; it does not read that field.
            Bind_ServerList();
            this.win_SubContent = win_SubContent;
        }

        public void Bind_ServerList()
        {
            try
            {
                // Invoke blocks until the UI thread has run the delegate, so this works both from
                // the constructor on the UI thread and from the refresh thread.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    tblk_Title.Text = Module_Main.EnvironmentInfo.ConnectMode + " 서버리스트";
                }));

                // These key names must match the ones Bt_Refresh_Click uses and the lookups that
                // bind the three lists below.
                string[] serverTypes = new string[] { "smartdata", "lastcondata", "recomdata" };
                // DIC_Server is cleared and refilled with new collections on every call, so the
                // lists must be pointed at the new collections below or they would keep showing
                // the old ones.
                Module_Main.DIC_Server.Clear();
                foreach (string serverType in serverTypes)
                    Module_Main.DIC_Server.Add(serverType, new System.Collections.ObjectModel.ObservableCollection<Server>());

                foreach (string sType in serverTypes)
                {
                    // A key missing from DIC_Servers leaves its collection empty instead of
                    // throwing.
                    if (Module_Main.DIC_Servers.ContainsKey(sType))
                    {
                        foreach (Server server in Module_Main.DIC_Servers[sType])
                        {
                            if (server.s_state == "N")
                                continue;
                            if (server.s_server_type == Module_Main.EnvironmentInfo.ConnectMode)
                                Module_Main.DIC_Server[sType].Add(server);

                            // Each favorite is moved to the top as soon as it is added. Example:
                            // A, B and C arrive in turn and only C has favoriteYN "Y", so C moves
                            // from index 2 to 0, giving C, A, B. Later favorites land above
                            // earlier ones. The Contains check skips favorites that the
                            // ConnectMode test did not add, where IndexOf would give -1.
                            if (Module_Main.DIC_Server[sType].Count > 0 && server.favoriteYN == "Y")
                                if (Module_Main.DIC_Server[sType].Contains(server))
                                    Module_Main.DIC_Server[sType].Move(Module_Main.DIC_Server[sType].IndexOf(server), 0);
                        }                        
                    }
                }

                // ListBox and TextBlock may only be touched on the UI thread, so the binding is
                // marshalled here.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    lbx_SmartList.ItemsSource = lbx_LastConList.ItemsSource = lbx_RecomList.ItemsSource = null;
                    lbx_SmartList.ItemsSource = Module_Main.DIC_Server["smartdata"];
                    lbx_LastConList.ItemsSource = Module_Main.DIC_Server["lastcondata"];
                    lbx_RecomList.ItemsSource = Module_Main.DIC_Server["recomdata"];
                    tblk_Time.Text = Module_Main.Refresh_ServerListTime;
                }));

                try
                {
                    // With "전체" selected, the list shown depends on the search text. Otherwise the
                    // search list shows recommended servers for the chosen country. The combo box
                    // is read through the Dispatcher, as this may run on the refresh thread.
                    if (this.Dispatcher.Invoke(() => cbb_Country.SelectedIndex) == 0)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (scv_ServerList != null) scv_ServerList.Visibility = Visibility.Visible;
                            if (scv_SearchServer != null) scv_SearchServer.Visibility = Visibility.Hidden;

                            string txtOrig = tb_CountrySearch.Text;
                            string txtUpper = txtOrig.ToUpper();
                            string txtLower = txtOrig.ToLower();
                            // Matches names that start with the text in lower or upper case, or
                            // contain it as typed. Example: "ab" matches "abc", "ABX" and "xab"
                            // but not "xAB". The query is lazy and runs when the list enumerates
                            // it.
                            var query = Module_Main.DIC_Server["recomdata"]
                                    .Where(x => x.s_server_name.StartsWith(txtLower) || x.s_server_name.StartsWith(txtUpper) || x.s_server_name.Contains(txtOrig));
                            if (lbx_SearchList != null && query != null) lbx_SearchList.ItemsSource = query;

                            // The placeholder written by Tb_CountrySearch_LostFocus counts as no
                            // search, so the three lists stay visible.
                            if (tb_CountrySearch.Text.Equals(string.Empty) || tb_CountrySearch.Text.Equals("서버 이름 검색"))
                            {
                                if (scv_ServerList != null) scv_ServerList.Visibility = Visibility.Visible;
                                if (scv_SearchServer != null) scv_SearchServer.Visibility = Visibility.Hidden;
                            }
                            else
                            {
                                if (scv_ServerList != null) scv_ServerList.Visibility = Visibility.Hidden;
                                if (scv_SearchServer != null) scv_SearchServer.Visibility = Visibility.Visible;
                            }
                        }));
                    }
                    else
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (scv_ServerList != null) scv_ServerList.Visibility = Visibility.Hidden;
                            if (scv_SearchServer != null) scv_SearchServer.Visibility = Visibility.Visible;

                            // The predicate reads cbb_Country.SelectedItem each time it runs.
                            // Example: with "일본" selected, only recomdata servers whose
                            // s_country_code is "JP" remain.
                            var query = Module_Main.DIC_Server["recomdata"]
                                   .Where(x => x.s_country_code.Equals(DIC_Country[cbb_Country.SelectedItem.ToString()]));

                            if (lbx_SearchList != null && query != null) lbx_SearchList.ItemsSource = query;
                        }));
                    }                   
                }
                catch (Exception ex)
                {
                    // Errors are only logged, so the lists keep whatever they were last bound to.
                    Module_Main.SaveExceptionMessage(ex.ToString());
                }
            }
            catch(Exception ex)
            {
                Module_Main.SaveExceptionMessage(ex.ToString());
            }            
        }

        /// <summary>
        /// Closes the shared sub-content window and clears MainWindow._win_SubContent so the closed
        /// window is not reused.
        /// </summary>
        private void IMG_CLOSE_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MainWindow._win_SubContent != null)
                MainWindow._win_SubContent.Close();
            MainWindow._win_SubContent = null;
        }

        private void Bt_Refresh_Click(object sender, RoutedEventArgs e)
        {
            // A refresh is refused while a connect thread is alive, while
            // Module_Main.Connect_Server is set, or while an earlier refresh thread is still
            // running. The first two cases give the same message.
            if (UCTL_MainView.Thr_Connect != null && UCTL_MainView.Thr_Connect.IsAlive)
            {
                Module_Main.ShowMessageBox("CylaNor", "VPN연결중입니다. VPN 연결해제 후 재시도해주세요.");
            }
            else if (Module_Main.Connect_Server != null)
            {
                Module_Main.ShowMessageBox("CylaNor", "VPN연결중입니다. VPN 연결해제 후 재시도해주세요.");
            }
            else if (UCTL_MainView.Thr_GETServerList != null && UCTL_MainView.Thr_GETServerList.IsAlive)
            {
                Module_Main.ShowMessageBox("CylaNor", "서버리스트를 불러오는중 입니다. 잠시만 기다려주세요.");
            }
            else
            {
                // Stored in UCTL_MainView.Thr_GETServerList so that a second click can see a
                // refresh is already in progress.
                UCTL_MainView.Thr_GETServerList = new Thread(new ThreadStart(() =>
                {
                    Module_Main.Refresh_ServerList();
                    // Fewer than three keys means DIC_Server lacks the expected set. Add throws on
                    // an existing key, so this block expects none of the three to be present. Here
                    // lastcondata and recomdata get every server whose s_state is not "N", with no
                    // ConnectMode test.
                    if (Module_Main.DIC_Server.Keys.Count < 3)
                    {
                        string[] serverTypes = new string[] { "smartdata", "lastcondata", "recomdata" };
                        foreach (string serverType in serverTypes)
                        {
                            Module_Main.DIC_Server.Add(serverType, new System.Collections.ObjectModel.ObservableCollection<Server>());
                        }

                        foreach (string sType in serverTypes)
                        {
                            foreach (Server server in Module_Main.DIC_Servers[sType])
                            {
                                if (server.s_state == "N")
                                    continue;
                                Module_Main.DIC_Server[sType].Add(server);

                                // For smartdata only the first server that is not skipped is
                                // added.
                                if (sType == "smartdata")
                                    break;
                            }
                        }
                    }
                    
                    // Bind_ServerList clears DIC_Server and rebuilds all three collections with
                    // the ConnectMode filter, replacing what the block above added.
                    Bind_ServerList();
                }));
                // As a background thread it does not keep the process alive after the windows
                // close.
                UCTL_MainView.Thr_GETServerList.IsBackground = true;
                UCTL_MainView.Thr_GETServerList.Start();
            }            
        }        

        private void Bt_PingTest_Click(object sender, RoutedEventArgs e)
        {
            Win_PingTest win_PingTest = new Win_PingTest();
            _win_PingTest = win_PingTest;
            // As the owner, MainWindow._MainWindow keeps the ping test window above it and
            // minimizes it along with it.
            win_PingTest.Owner = MainWindow._MainWindow;
            win_PingTest.Show();
        }

        private void Scv_ServerList_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollviewer = (ScrollViewer)sender;            
            // Delta is positive when the wheel turns away from the user, so subtracting it scrolls
            // up. Example: at offset 300, a notch with Delta 120 gives offset 180. Setting Handled
            // stops the wheel event from being processed further.
            scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        #region LISTBOX Events - Selection Changed / Mouse Double Click / Key Down
        private void Lbx_SmartList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listbox = (ListBox)sender;
            // The cast yields null when the list has no selection, so SelectedServer can become
            // null.
            SelectedServer = (Server)listbox.SelectedItem;
        }

        private void Lbx_SmartList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Answering No returns before any state changes.
            if (MessageBox.Show("해당 서버로 접속하시겠습니까?", "확인", MessageBoxButton.YesNo) == MessageBoxResult.No)
                return;

            // Here a running connect thread blocks a new attempt; the search, recommended and
            // last-connected handlers abort it instead.
            if (UCTL_MainView.Thr_Connect != null && UCTL_MainView.Thr_Connect.IsAlive)
            {
                MessageBox.Show("처리중 입니다. 잠시만 기다려주세요.");
                return;
            }

            if (SelectedServer == null)
            {
                Module_Main.ShowMessageBox(null, "잠시후 다시 시도해주세요.");
                return;
            }

            // The server is taken when the user double-clicks, so a later selection does not
            // change the target.
            Server server = SelectedServer;
            // Kept in UCTL_MainView.Thr_Connect so that Bt_Refresh_Click and the other handlers
            // can tell a connection is in progress.
            UCTL_MainView.Thr_Connect = new Thread(new ThreadStart(() =>
            {
                Module_Main.ConnectVPN(server.s_server_type, server);
            }));
            UCTL_MainView.Thr_Connect.IsBackground = true;
            UCTL_MainView.Thr_Connect.Start();
        }

        private void Lbx_SmartList_KeyDown(object sender, KeyEventArgs e)
        {
        }
        #endregion

        #region 서버검색

        private void Tb_CountrySearch_GotFocus(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            // Clears only the placeholder, so text the user typed survives a focus change.
            if (tb.Text.Equals(string.Empty) || tb.Text.Equals("서버 이름 검색"))
                tb.Text = string.Empty;
        }

        private void Tb_CountrySearch_LostFocus(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            // Puts the placeholder back when the box is left empty; every handler treats it as no
            // search.
            if (tb.Text.Equals(string.Empty) || tb.Text.Equals("서버 이름 검색"))
                tb.Text = "서버 이름 검색";
        }

        private void Tb_CountrySearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // With a country chosen, an empty search shows that country's list again.
                if (cbb_Country.SelectedIndex != 0 && (tb_CountrySearch.Text.Equals(string.Empty) || tb_CountrySearch.Text.Equals("서버 이름 검색")))
                {
                    // Passing null for both arguments works because that handler reads only
                    // cbb_Country.
                    Cbb_Country_SelectionChanged(null, null);
                    return;
                }
                string txtOrig = tb_CountrySearch.Text;
                string txtUpper = txtOrig.ToUpper();
                string txtLower = txtOrig.ToLower();
                // Unlike the query in Bind_ServerList, this one matches anywhere in the name
                // regardless of case. Example: "ab" matches "xAB1". It searches all of recomdata,
                // even while a country is chosen.
                var query = Module_Main.DIC_Server["recomdata"]
                        .Where(x => x.s_server_name.ToLower().Contains(txtLower) || x.s_server_name.ToUpper().Contains(txtUpper) || x.s_server_name.Contains(txtOrig));

                if (lbx_SearchList != null && query != null) lbx_SearchList.ItemsSource = query;

                if (tb_CountrySearch.Text.Equals(string.Empty) || tb_CountrySearch.Text.Equals("서버 이름 검색"))
                {
                    if (scv_ServerList != null) scv_ServerList.Visibility = Visibility.Visible;
                    if (scv_SearchServer != null) scv_SearchServer.Visibility = Visibility.Hidden;
                }
                else
                {
                    if (scv_ServerList != null) scv_ServerList.Visibility = Visibility.Hidden;
                    if (scv_SearchServer != null) scv_SearchServer.Visibility = Visibility.Visible;
                }
            }
            catch (Exception)
            {
            }   
        }

        private void Lbx_SearchList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (MessageBox.Show("해당 서버로 접속하시겠습니까??", "확인", MessageBoxButton.YesNo) == MessageBoxResult.No)
                return;

            // A running connect thread is aborted before the new one starts.
            if (UCTL_MainView.Thr_Connect != null && UCTL_MainView.Thr_Connect.IsAlive)
            {
                UCTL_MainView.Thr_Connect.Abort();
            }
            if(SelectedServer == null)
            {
                Module_Main.ShowMessageBox(null, "잠시후 다시 시도해주세요.");
                return;
            }
            Server server = SelectedServer;
            UCTL_MainView.Thr_Connect = new Thread(new ThreadStart(() =>
            {
                Module_Main.ConnectVPN(server.s_server_type, server);
                // The loop body returns on its first pass. After ConnectVPN returns, VPNstatus is
                // checked once, and if it is false the thread sleeps 50 ms and ends.
                while(!Module_Main.VPNstatus())
                {
                    System.Threading.Thread.Sleep(50);
                    return;
                }                
            }));
            UCTL_MainView.Thr_Connect.IsBackground = true;
            UCTL_MainView.Thr_Connect.Start();
        }

        private void Lbx_SearchList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = (ListBox)sender;
            SelectedServer = (Server)listBox.SelectedItem;
        }

        private void Lbx_SearchList_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void Cbb_Country_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 shows the three lists. Any other index shows the search list filtered to
            // recomdata servers with that country's code.
            if (cbb_Country.SelectedIndex == 0)
            {
                if (scv_ServerList != null) scv_ServerList.Visibility = Visibility.Visible;
                if (scv_SearchServer != null) scv_SearchServer.Visibility = Visibility.Hidden;
            }
            else
            {
                if (scv_ServerList != null) scv_ServerList.Visibility = Visibility.Hidden;
                if (scv_SearchServer != null) scv_SearchServer.Visibility = Visibility.Visible;

                var query = Module_Main.DIC_Server["recomdata"]
                       .Where(x => x.s_country_code.Equals(DIC_Country[cbb_Country.SelectedItem.ToString()]));
                if (lbx_SearchList != null && query != null) lbx_SearchList.ItemsSource = query;
            }
        }
        #endregion
        
        #region 리스트박스 Mouse Double Click Event
        private void Lbx_RecomList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (MessageBox.Show("해당 서버로 접속하시겠습니까?", "확인", MessageBoxButton.YesNo) == MessageBoxResult.No)
                return;

            // As in Lbx_SearchList_MouseDoubleClick, any running connect thread is aborted first.
            if (UCTL_MainView.Thr_Connect != null && UCTL_MainView.Thr_Connect.IsAlive)
            {
                UCTL_MainView.Thr_Connect.Abort();
            }

            if (SelectedServer == null)
            {
                Module_Main.ShowMessageBox(null, "잠시후 다시 시도해주세요.");
                return;
            }

            Server server = SelectedServer;
            UCTL_MainView.Thr_Connect = new Thread(new ThreadStart(() =>
            {
                Module_Main.ConnectVPN(server.s_server_type, server);
                while (!Module_Main.VPNstatus())
                {
                    System.Threading.Thread.Sleep(50);
                    return;
                }                   
            }));
            UCTL_MainView.Thr_Connect.IsBackground = true;
            UCTL_MainView.Thr_Connect.Start();
        }

        private void Lbx_LastConList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (MessageBox.Show("해당 서버로 접속하시겠습니까?", "확인", MessageBoxButton.YesNo) == MessageBoxResult.No)
                return;

            // Aborts any running connect thread, like the other recommended and search handlers.
            if (UCTL_MainView.Thr_Connect != null && UCTL_MainView.Thr_Connect.IsAlive)
            {
                UCTL_MainView.Thr_Connect.Abort();
            }

            if (SelectedServer == null)
            {
                Module_Main.ShowMessageBox(null, "잠시후 다시 시도해주세요.");
                return;
            }

            Server server = SelectedServer;
            UCTL_MainView.Thr_Connect = new Thread(new ThreadStart(() =>
            {
                Module_Main.ConnectVPN(server.s_server_type, server);
                while (!Module_Main.VPNstatus())
                {
                    System.Threading.Thread.Sleep(50);
                    return;
                }                    
            }));
            UCTL_MainView.Thr_Connect.IsBackground = true;
            UCTL_MainView.Thr_Connect.Start();
        }
        #endregion

        #region 별 Image_MouseLeftButtonDown
        // favoriteYN
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The star image's Tag holds the server's s_idx and is matched against recomdata only.
            // With no match, SelectedServer keeps its current value, and that server is the one
            // updated.
            if (Module_Main.DIC_Server["recomdata"].Any(x => x.s_idx == (sender as Image).Tag.ToString()))
            {
                SelectedServer = Module_Main.DIC_Server["recomdata"].Where(x => x.s_idx == (sender as Image).Tag.ToString()).FirstOrDefault<Server>();
            }
            if (SelectedServer == null)
                return;

            // INPUT_FavoriteServer returns the new favoriteYN value. Rebinding then moves
            // favorites to the top, and SaveServerList is called afterwards.
            SelectedServer.favoriteYN = Module_Main.INPUT_FavoriteServer(SelectedServer);
            Bind_ServerList();
            Module_Main.SaveServerList();
        }
        #endregion

        private void Scv_SearchServer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollviewer = (ScrollViewer)sender;
            // Same wheel handling as Scv_ServerList_PreviewMouseWheel, applied to the search list.
            scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
