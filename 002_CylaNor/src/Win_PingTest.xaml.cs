using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Tools;
using Utils;

namespace CylaNor
{
    /// <summary>
    /// Win_PingTest.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Win_PingTest
    {
        Thread Thr_Ping;
        Thread[] Thr_SubPing = new Thread[12];
        public List<Process> Processes = new List<Process>();
        public ObservableCollection<Model.Server> ovc_server { get; set; } = new ObservableCollection<Model.Server>();
        public Model.Server SelectedServer { get; set; }

        public Win_PingTest()
        {
            this.InitializeComponent();

            this.Left = MainWindow._MainWindow.Left + MainWindow._MainWindow.Width;
            this.Top = MainWindow._MainWindow.Top;

            UCTL_MainView._win_PingTest = this;

            this.Dispatcher.Invoke(new Action
            (
                () =>
                {

                    lbx_ServerList.ItemsSource = ovc_server;
                }
            ));
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                ContorlsEvent.ReleaseCapture();
                ContorlsEvent.SendMessage(new WindowInteropHelper(this).Handle, ContorlsEvent.WM_NCLBUTTONDOWN, ContorlsEvent.HT_CAPTION, 0);
            }
        }
        Action action;
        Action action2;
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            List<string> LIST_Cofirmtype = new List<string>() { "KR", "GAME", "4K", "YOUTUBE", "SSR" };
            Thr_Ping = new Thread
            (
                delegate ()
                {
                    List<Model.Server> LIST_SERVER = Module_Main.Get_ALLServerList();

                    var NewLIST = new List<Model.Server>();
                    foreach (var item in LIST_SERVER)
                    {
                        if (LIST_Cofirmtype.Contains(item.s_country_code) == false)
                            continue;
#if DEBUG
                        if (item.s_server_type != Module_Main.EnvironmentInfo.ConnectMode)
                            continue;
#endif

                        NewLIST.Add(item);
                    }
                    LIST_SERVER = NewLIST;

                    Queue<string> QUE_CHKIP = new Queue<string>();
                    List<int> list_s = new List<int>();
                    foreach (var server in LIST_SERVER)
                    {
                        this.Dispatcher.Invoke(new Action
                        (
                            () =>
                            {
                                ovc_server.Add(server);
                            }
                        ));
                        QUE_CHKIP.Enqueue(server.s_server_ip);
                    }

                    for (int i = 0; i < Thr_SubPing.Length; i++)
                    {
                        Thr_SubPing[i] = new Thread
                        (
                            delegate ()
                            {
                                this.Dispatcher.Invoke
                                (
                                    action ?? (action =
                                    delegate
                                    {
                                        tblk_Status.Text = "핑 테스트 진행중";
                                    })
                                );

                                while (QUE_CHKIP.Count > 0)
                                {
                                    string IP;
                                    lock (QUE_CHKIP)
                                    {
                                        if (QUE_CHKIP.Count < 1) return;
                                        IP = QUE_CHKIP.Dequeue();
                                    }

                                    this.Dispatcher.Invoke(new Action
                                    (
                                        () =>
                                        {
                                            tblk_Status.Text = String.Concat(new object[] { "핑 테스트 ", list_s.Count, "/", LIST_SERVER.Count, " 진행중" });
                                        }
                                    ));

                                    ProcessStartInfo info = new ProcessStartInfo();
                                    Process process = new Process();
                                    info.FileName = "cmd";
                                    info.WindowStyle = ProcessWindowStyle.Hidden;
                                    info.CreateNoWindow = true;
                                    info.UseShellExecute = false;
                                    info.RedirectStandardOutput = true;//리디렉션
                                    info.RedirectStandardInput = true;
                                    info.RedirectStandardError = true;
                                    process.EnableRaisingEvents = false;
                                    process.StartInfo = info;
                                    process.StartInfo.Verb = "runas";

                                    process.Start(); //프로세스 실행
                                    process.StandardInput.Write("chcp 437" + System.Environment.NewLine);
                                    if (Uri.CheckHostName(IP) != UriHostNameType.Unknown)
                                        process.StandardInput.Write("ping " + IP + System.Environment.NewLine);
                                    lock (Processes) Processes.Add(process);
                                    process.StandardInput.Close();//Process에 입력 완료
                                    lock (Processes) Processes.Remove(process);
                                    string outStr = process.StandardOutput.ReadToEnd();//명령 프롬프트 결과값 읽기
                                    process.Close();
                                    Debug.WriteLine(outStr);

                                    Model.Server _server = LIST_SERVER.FirstOrDefault(x => x.s_server_ip == IP);
                                    if (_server == null) return;

                                    this.Dispatcher.Invoke(new Action
                                    (
                                        () =>
                                        {
                                            tblk_Status.Text = String.Concat(new object[] { "핑 테스트 ", list_s.Count, "/", LIST_SERVER.Count, " 진행중" });
                                        }
                                    ));

                                    double SpeedIndex = 100 - ((double.Parse(_server.con_cnt) / double.Parse(_server.s_connect_limit)) * 100);
                                    string _SpeedIndex = SpeedIndex.ToString();
                                    if (_SpeedIndex.Contains('.')) _SpeedIndex = _SpeedIndex.Split('.')[0];
                                    _server.SpeedIndex = _SpeedIndex;
                                    if (outStr.Contains("Average = "))
                                    {
                                        var _average = outStr.strSplit("Average = ")[1].strSplit("ms")[0].Trim();
                                        var _ping = int.Parse(_average);
                                        _server.DelaySpeed = _ping.ToString();
                                    }
                                    else
                                    {
                                        _server.DelaySpeed = " - ";
                                    }
                                    lock (list_s) list_s.Add(_server.PingSpeed);
                                }


                                this.Dispatcher.Invoke(
                                    action2 ?? (action2 =
                                    delegate
                                    {
                                        List<Model.Server> SortedList = ovc_server.OrderByDescending(o => o.PingSpeed).ToList<Model.Server>();
                                        SortedList.Reverse();
                                        foreach (Model.Server server in SortedList)
                                        {
                                            int oldIndex = ovc_server.IndexOf(server);
                                            int newIndex = SortedList.IndexOf(server);
                                            this.Dispatcher.Invoke(new Action
                                            (
                                                () =>
                                                {
                                                    ovc_server.Move(oldIndex, newIndex);
                                                }
                                            ));
                                        }
                                        this.tblk_Status.Text = "핑 테스트 완료";
                                    })
                                );
                            }
                        );
                        this.Thr_SubPing[i].IsBackground = true;
                        this.Thr_SubPing[i].Start();
                    }

                    while (true)
                    {
                        bool IsAllDone = true;
                        for (int i = 0; i < Thr_SubPing.Length; i++)
                        {
                            if (Thr_SubPing[i] != null && Thr_SubPing[i].IsAlive == true)
                            {
                                IsAllDone = false;
                                break;
                            }
                        }
                        if (IsAllDone)
                        {
                            break;
                        }
                        Thread.Sleep(1000);
                    }
                    this.Dispatcher.Invoke(new Action
                    (
                        () =>
                        {
                            this.tblk_Status.Text = "핑 테스트 완료";
                        }
                    ));
                }
            );
            Thr_Ping.IsBackground = true;
            Thr_Ping.Start();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) this.Close();
        }

        private void IMG_CLOSE_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void Bt_Stop_Click(object sender, RoutedEventArgs e)
        {
            if (this.Thr_SubPing.Length != 0)
            {
                for (int i = 0; i < Thr_SubPing.Length; i++)
                {
                    if (Thr_SubPing[i] != null && Thr_SubPing[i].IsAlive == true)
                    {
                        Thr_SubPing[i].Abort();
                    }
                }
            }
            if (this.Thr_Ping != null && Thr_Ping.IsAlive == true)
            {
                Thr_Ping.Abort();
            }
            this.tblk_Status.Text = "핑 테스트 중지";
            lock (Processes) foreach (Process item in Processes)
            {
                try
                {
                    item.Close();
                }
                catch
                {

                }
            }
        }


        private void Bt_Save_Click(object sender, RoutedEventArgs e)
        {
            SaveExcel();
        }
        private void SaveExcel()
        {
            try
            {
                if (ovc_server.Count < 1)
                {
                    Module_Main.ShowMessageBox("CylaNor", "저장할 항목이 없습니다.");
                    return;
                }
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.Filter = "csv File|*.csv";
                sfd.FilterIndex = 1;

                FileStream fs = new FileStream(Path.Combine(new string[] { Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)
                                                                                + @"\CylaNor "
                                                                                + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss").Replace(':',' ')
                                                                                + " "
                                                                                + ovc_server.Count

                                                                                + "개.csv" }), FileMode.Create, FileAccess.Write);
                // 파일 스림를 생성합니다. 

                StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default); // 지정된 경로에 파일을 생성

                try
                {
                    switch (sfd.FilterIndex)
                    {
                        case 1:
                            {
                                sw.Write("위치,서버이름,속도지수,서버상태,지연속도\n");

                                string Result = String.Empty;

                                foreach (var item in ovc_server)
                                {
                                    Result = Result
                                        + item.s_country_code + ","
                                        + item.s_server_name + ","
                                        + item.SpeedIndex + ","
                                        + item.ServerStatus + ","
                                        + item.DelaySpeed + "\n";
                                }

                                sw.Write(Result);

                                break;
                            }
                    }
                    this.Dispatcher.Invoke(new Action
                    (
                        () =>
                        {
                            tblk_Status.Text = "엑셀저장완료";
                        }
                    ));
                    Module_Main.ShowMessageBox("CylaNor", "바탕화면에 저장완료");

                }
                catch (Exception ex)
                {
                    Module_Main.ShowMessageBox("CylaNor", "저장중 문제가 발생하였습니다. 잠시후 다시 시도해주세요.", ex.ToString());
                }
                finally
                {
                    sw.Close();
                    fs.Close();
                }

            }
            catch (Exception ex)
            {
                Module_Main.ShowMessageBox("CylaNor", "저장중 문제가 발생하였습니다. 잠시후 다시 시도해주세요.", ex.ToString());
            }
        }

        private void Lbx_ServerList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.SelectedServer == null) return;
            if (MessageBox.Show("해당 서버로 접속하시겠습니까?", "확인", MessageBoxButton.YesNo) == MessageBoxResult.No) return;
            if (UCTL_MainView.Thr_Connect != null && UCTL_MainView.Thr_Connect.IsAlive)
            {
                MessageBox.Show("연결중입니다 잠시만 기다려주세요.");
            }
            else
            {
                Model.Server server = this.SelectedServer;
                UCTL_MainView.Thr_Connect = new Thread
                (
                    delegate ()
                    {
                        Module_Main.ConnectVPN(server.s_server_type, server, true, false, true, false);
                    }
                );
                UCTL_MainView.Thr_Connect.IsBackground = true;
                UCTL_MainView.Thr_Connect.Start();
            }
        }

        private void Lbx_ServerList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var lbx = (System.Windows.Controls.ListBox)sender;
            SelectedServer = (Model.Server)lbx.SelectedItem;
        }

        private void Lbx_ServerList_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Bt_Stop_Click(null, null);
            UCTL_MainView._win_PingTest = null;
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var sv = (System.Windows.Controls.ScrollViewer)sender;
            sv.ScrollToVerticalOffset(sv.VerticalOffset - (e.Delta));
            e.Handled = true;
        }

        private void ScrollViewer_PreviewMouseWhel(object sender, MouseWheelEventArgs e)
        {
            var sv = (System.Windows.Controls.ScrollViewer)sender;
            sv.ScrollToVerticalOffset(sv.VerticalOffset - (e.Delta));
            e.Handled = true;
        }
    }
}
