/*
 * Main screen of a VPN client, built on static state shared with Module_Main and MainWindow. The
 * constructor binds controls, loads the banner and starts five background threads. One thread
 * fetches the server list once. The other four loop: one checks logout, alarms and expiry, one
 * redraws the connection panel, one shows elapsed time and one shows traffic for the current
 * protocol. The loops branch on Connect_Server and on whether Thr_GETServerList or Thr_Connect is
 * alive, and they touch controls only through Dispatcher.Invoke. Clicks open sub-pages in a side
 * window or start or abort Thr_Connect, and the four protocol checkboxes keep one choice in
 * EnvironmentInfo.ConnectMode.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DotRas;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shadowsocks.Controller;
using Shadowsocks.Model;
using CylaNor;
using CylaNor.Model;
using Image = System.Windows.Controls.Image;
using ListBox = System.Windows.Controls.ListBox;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;
using Server = CylaNor.Model.Server;
using Timer = System.Threading.Timer;

namespace CylaNor
{
    /// <summary>
    /// UCTL_MainView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UCTL_MainView : UserControl
    {
        /// <summary>
        /// The setter stores the text and raises the static PropertyChanged event. That event's
        /// sender is the static _UCTL_MainView, not necessarily the instance the setter ran on;
        /// while only one view has been constructed, these are the same object.
        /// </summary>
        public string RemainDay
        {
            set
            {
                _RemainDay = value;
                OnPropertyChanged("RemainDay");
            }

            get { return _RemainDay; }
        }

        /// <summary>
        /// Start of the current connection, read by Thr_ConnectTime as now minus this value. It is
        /// static and is initialised when the type is first used. This class does not reset it, so
        /// the displayed time counts from whatever value it holds.
        /// </summary>
        public static DateTime ConnectTime { get; set; } = DateTime.Now;

        /// <summary>
        /// Alarm badge text. Thr_StatusChecker sets it to an empty string when a pass finds no new
        /// alarm, or to the count as a string. Bt_Alram_Click sets it to "0". Each set raises
        /// PropertyChanged.
        /// </summary>
        public string ReadCount
        {
            set
            {
                _ReadCount = value;
                OnPropertyChanged("ReadCount");
            }
            get { return _ReadCount; }
        }

        /// <summary>
        /// Points to the most recently constructed view. The constructor sets it before any thread
        /// starts, and OnPropertyChanged uses it as the event sender, so a notification raised
        /// before construction carries a null sender.
        /// </summary>
        public static UserControl _UCTL_MainView;
        public static Win_PingTest _win_PingTest;
        public static Win_ContentViewer _win_ContentViewer;
        public static Win_DetailBoard _win_DetailBoard;

        /// <summary>
        /// Static copies of the four protocol checkboxes, assigned in the constructor, so code that
        /// holds no instance can reach the boxes of the last constructed view.
        /// </summary>
        public static CheckBox _chk_Stealth;
        public static CheckBox _chk_IKEV;
        public static CheckBox _chk_SSR;
        public static CheckBox _chk_WG;

        /// <summary>
        /// One static event serves the static Connect_Server and the instance properties RemainDay
        /// and ReadCount alike, so a subscriber receives every change on this class and has to
        /// filter by PropertyName.
        /// </summary>
        public static event PropertyChangedEventHandler PropertyChanged;
        private static Server _Connect_Server;

        private string _RemainDay;
        private string _ReadCount;

        /// <summary>
        /// The server this view treats as connected. Thr_ServerChecker, Thr_ConnectTime and
        /// Thr_Traffic each idle, or switch to the idle layout, while it is null. It is separate
        /// from Module_Main.Connect_Server, which the click handlers test instead.
        /// </summary>
        public static Server Connect_Server
        {
            set
            {
                _Connect_Server = value;
                OnPropertyChanged("Connect_Server");
            }
            get { return _Connect_Server; }
        }

        /// <summary>
        /// Copies the event to a local before invoking it, so a subscriber removed by another
        /// thread between the null check and the call cannot make the invocation throw. Handlers
        /// run on the calling thread, which may be one of the background loops.
        /// </summary>
        protected static void OnPropertyChanged(string property)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            handler?.Invoke(_UCTL_MainView, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// The thread handles are static, so a second view replaces them, and every IsAlive check
        /// in this class reads whichever thread was stored last.
        /// </summary>
        public static Thread Thr_ConnectTime;
        public static Thread Thr_Traffic;
        public static Thread Thr_StatusChecker;
        public static Thread Thr_ServerChecker;
        public static Thread Thr_WhilerServerList;
        public static Thread Thr_GETServerList;
        /// <summary>
        /// Set only by IMG_MouseLeftButtonDown. While it is alive, the panel loop shows
        /// transitional text, the timer shows a wait message, the traffic loop pauses, and the
        /// protocol checkboxes skip refreshing the server list.
        /// </summary>
        public static Thread Thr_Connect;

        /// <summary>
        /// Statics and data contexts are set first, so the threads started afterwards find
        /// _UCTL_MainView and the checkbox fields already assigned.
        /// </summary>
        public UCTL_MainView()
        {
            InitializeComponent();
            _UCTL_MainView = this;
            _chk_Stealth = chk_Stealth;
            _chk_IKEV = chk_IKEV2;
            _chk_SSR = chk_SSR;
            _chk_WG = chk_WG;

            gd_ConnectOption.DataContext = Module_Main.EnvironmentInfo;
            DataContext = this;

            // These contexts receive the value Connect_Server has right now, which is null on a
            // first start. They are not reassigned here when the property changes later;
            // Thr_ServerChecker redraws the panel instead.
            IMG.DataContext = Connect_Server;
            bt_Start.DataContext = Connect_Server;

            Module_Main.Input_Traffic();
            try
            {
                // The constructor runs on the UI thread, so this Invoke runs the delegate at once
                // and rethrows anything it throws. A banner location that cannot form a Uri
                // therefore falls through to the local image in the catch.
                Dispatcher.Invoke(() =>
                {
                    this.img_banner.Source = new BitmapImage(new Uri(Module_Main.Banner_ImageLocation));
                });
            }
            catch
            {
                this.img_banner.Source = new BitmapImage(new Uri("pack://siteoforigin:,,,/Resources/adbanner.png"));
            }

            try
            {
                Dispatcher.Invoke(() =>
                {
                    // BrushConverter throws on text it cannot read as a colour, and the catch then
                    // applies a fixed light colour instead.
                    this.bd_Ad.Background = (Brush)new BrushConverter().ConvertFrom(Module_Main.Banner_BackColor);
                });
            }
            catch
            {
                this.bd_Ad.Background = (Brush)new BrushConverter().ConvertFrom("#E3E0E7");
            }


            try
            {
                // Fetches the list once, off the UI thread. A null result logs the user out and
                // shows a message that the list could not be assigned. On success, DIC_Server is
                // seeded from DIC_Servers under three keys, but only when it holds fewer than
                // three keys, so a later view finds the lists already seeded and copies nothing.
                Thr_GETServerList = new Thread(() =>
                {
                    if (Module_Main.GET_ServerList("", "", true) == null)
                    {
                        Module_Main.LogoutProcess(null);
                        Module_Main.ShowMessageBox("CylaNor", "네트워크 상태가 양호하지못하여 서버리스트를 할당 받을 수 없습니다. 잠시후 다시 로그인해주세요.");
                    }
                    else
                    {

                        if (Module_Main.DIC_Server.Keys.Count < 3)
                        {
                            // For "smartdata", the break after the first Add keeps a single entry,
                            // while the other two keys copy every server. For example, five smart
                            // entries and four recent ones give one and four.
                            var _keys = new string[] { "smartdata", "lastcondata", "recomdata" };

                            foreach (var k in _keys)
                                Module_Main.DIC_Server.Add(k, new ObservableCollection<Server>());

                            foreach (var k in _keys)
                            {
                                foreach (var server in Module_Main.DIC_Servers[k])
                                {
                                    Module_Main.DIC_Server[k].Add(server);
                                    if (k == "smartdata")
                                        break;
                                }
                            }
                        }
                    }
                });
                // Marked as background so it does not hold the process open. The catches below
                // only see errors from creating or starting the thread; an exception thrown inside
                // the thread body stays on that thread.
                Thr_GETServerList.IsBackground = true;
                Thr_GETServerList.Start();
            }
            catch (ThreadAbortException)
            {
                // Returning here leaves the constructor before the checkboxes are set and before
                // the other four threads start.
                return;
            }
            catch (Exception ex)
            {
                Module_Main.SaveExceptionMessage(ex.ToString());
            }

            // Setting IsChecked raises Checked or Unchecked when the value changes. When the
            // handlers below are attached to those events, these lines rewrite ConnectMode and
            // uncheck the other boxes, so if several flags are true, the last one assigned here
            // stays checked.
            chk_IKEV2.IsChecked = Module_Main.EnvironmentInfo.IsUsingIKEV;
            chk_Stealth.IsChecked = Module_Main.EnvironmentInfo.IsUsingSTEALTH;
            chk_SSR.IsChecked = Module_Main.EnvironmentInfo.IsUsingSSR;
            chk_WG.IsChecked = Module_Main.EnvironmentInfo.IsUsingWG;

            wpn_ServerInfo.DataContext = Connect_Server;

            // Gives the badge the string ReadCount holds at this moment, null here, rather than a
            // binding. The status loop writes the badge text directly instead.
            bd_AlarmBedge.DataContext = ReadCount;

            Dispatcher.Invoke(() =>
            {
                // Both badges start hidden. Thr_StatusChecker shows the alarm badge when it counts
                // new alarms, and the charge badge when expiry is one to three days away.
                bd_ChargeBedge.Visibility = bd_AlarmBedge.Visibility = Visibility.Collapsed;
            });

            // Logout and alarm poller. Each pass checks logout first, counts alarms newer than
            // EnvironmentInfo.ReadAlarmDate, updates the expiry badge, stamps ReadAlarmDate with
            // the current time and then waits ten minutes. Because the stamp moves on every pass,
            // each pass counts only alarms registered since the previous one. Three new alarms
            // show "3", and a pass ten minutes later that finds none clears the badge.
            Thr_StatusChecker = new Thread(() =>
            {
                while (true)
                {
                    try
                    {
                        if (Module_Main.GET_LogoutStatus() == true)
                        {
                            // On logout, the main window's reference is cleared and the content
                            // host is hidden before LogoutProcess runs. The break then ends this
                            // loop and its thread.
                            MainWindow.UCTL_MainView = null;

                            Dispatcher.Invoke(() =>
                            {
                                MainWindow.CTC.Visibility = Visibility.Collapsed;
                            });

                            Module_Main.LogoutProcess(null);
                            break;
                        }

                        ObservableCollection<Alarm> Alarm = Module_Main.GET_AlamList(true);
                        int alarmcnt = 0;

                        // A null list retries after half a second and skips the expiry check and
                        // the ReadAlarmDate update, so nothing is stamped until a list arrives.
                        if (Alarm == null)
                        {
                            Thread.Sleep(500);
                            continue;
                        }

                        foreach (var alarm in Alarm)
                        {
                            // Both dates go through DateTime.Parse. A value that does not parse
                            // throws, and the outer catch logs it and waits the full interval.
                            if (DateTime.Parse(alarm.b_regdate) > DateTime.Parse(Module_Main.EnvironmentInfo.ReadAlarmDate))
                                alarmcnt++;
                        }

                        if (alarmcnt == 0)
                        {
                            ReadCount = "";
                            try
                            {
                                // Dispatcher.Invoke throws TaskCanceledException when the
                                // dispatcher is shutting down. It is ignored here and the pass
                                // goes on.
                                Dispatcher.Invoke(() =>
                                {
                                    tblk_Alarmbedgee.Text = ReadCount;
                                    bd_AlarmBedge.Visibility = Visibility.Collapsed;
                                });
                            }
                            catch (ThreadAbortException)
                            {
                                return;
                            }
                            catch (TaskCanceledException)
                            {

                            }
                        }
                        else
                        {
                            ReadCount = alarmcnt.ToString();
                            try
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    tblk_Alarmbedgee.Text = ReadCount;
                                    bd_AlarmBedge.Visibility = Visibility.Visible;
                                });
                            }
                            catch (ThreadAbortException)
                            {
                                return;
                            }
                            catch (TaskCanceledException)
                            {

                            }
                        }

                        // A null result skips the expiry step. A response without
                        // m_expire_datetime makes the JObject indexer return null, and the
                        // ToString call on it throws into the outer catch.
                        JObject jobj = Module_Main.GET_MYInformation(true);

                        if (jobj != null)
                        {
                            Module_Main.MyInfo.m_expire_datetime = jobj["m_expire_datetime"].ToString();
                            if (Module_Main.EnvironmentInfo.Auto3DayAlarm)
                            {
                                // The all-zero literal is excluded before parsing, since
                                // DateTime.Parse cannot read it. In that case the charge badge
                                // keeps its current state, just as it does when Auto3DayAlarm is
                                // off.
                                if (jobj["m_expire_datetime"].ToString() != "0000-00-00 00:00:00")
                                {
                                    // Days left are rounded up. For example, 2.1 days gives 3 and
                                    // shows "D-3", 3.2 days gives 4 and hides the badge, and a
                                    // past date gives zero or less and hides it too.
                                    var REDAY = Math.Ceiling(
                                        (DateTime.Parse(jobj["m_expire_datetime"].ToString()) - DateTime.Now)
                                        .TotalDays);

                                    if (REDAY <= 3 && REDAY > 0)
                                    {
                                        Dispatcher.Invoke(() =>
                                        {
                                            CNT_Charge.Text = "D-" + REDAY.ToString();
                                            bd_ChargeBedge.Visibility = Visibility.Visible;
                                        });
                                    }
                                    else
                                    {
                                        Dispatcher.Invoke(() =>
                                        {
                                            bd_ChargeBedge.Visibility = Visibility.Collapsed;
                                        });
                                    }
                                }
                            }
                        }

                        // Stored in a sortable form that the next pass parses again for the alarm
                        // comparison.
                        Module_Main.EnvironmentInfo.ReadAlarmDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                        // Ten minutes of one-second sleeps between passes. An abort caught inside
                        // the loop is raised again when its catch block ends, so it still reaches
                        // the outer handler and ends the thread.
                        int interv = 600;
                        while (interv-- > 0)
                        {
                            try
                            {
                                Thread.Sleep(1000);
                            }
                            catch (ThreadAbortException)
                            {
                                break;
                            }
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        return;
                    }
                    catch (Exception ex)
                    {
                        Module_Main.SaveExceptionMessage(ex.ToString());

                        // After a failed pass the thread waits the same interval as a normal one.
                        // A single parse or network error therefore hides badge updates until the
                        // next pass.
                        int interv = 600;
                        while (interv-- > 0)
                        {
                            try
                            {
                                Thread.Sleep(1000);
                            }
                            catch (ThreadAbortException)
                            {
                                break;
                            }
                        }
                    }
                }
            });
            Thr_StatusChecker.IsBackground = true;
            Thr_StatusChecker.Start();



            // Panel redraw loop, running every half second. A running list fetch takes priority
            // and shows loading text. Otherwise, a non-null Connect_Server shows its flag, name,
            // speed and status with the on image and hides the protocol options. With no server,
            // the idle layout, the off image and the protocol options come back.
            Thr_ServerChecker = new Thread(() =>
            {
                while (true)
                {
                    try
                    {
                        // Tested before Connect_Server, so while the fetch thread runs, the
                        // loading text replaces any connected view.
                        if (Thr_GETServerList != null && Thr_GETServerList.IsAlive)
                        {
                            Dispatcher.Invoke(() =>
                            {
                                UCTL_Loding.Visibility = tblk_ConnectStatus_Traffic.Visibility = tblk_ConnectStatus_Time.Visibility = Visibility.Visible;
                            });

                            Dispatcher.Invoke(() =>
                            {
                                tblk_ConnectStatus_S.Visibility = Visibility.Collapsed;
                            });

                            Dispatcher.Invoke(() =>
                            {
                                tblk_ConnectStatus_Traffic.Visibility = tblk_ConnectStatus_Time.Visibility = Visibility.Visible;
                                tblk_ConnectStatus_Traffic.Text = "서버리스트를 불러오는중 입니다.";
                                tblk_ConnectStatus_Time.Text = "잠시만 기다려주세요.";
                            });
                        }
                        else if (Connect_Server != null)
                        {
                            // The fields are copied to locals so the Invoke calls below use these
                            // values even if another thread replaces Connect_Server while they
                            // run. A SpeedIndex that is not a number makes double.Parse throw; the
                            // general catch logs it and the next pass tries again.
                            string photo = Connect_Server.Photos;
                            string country = Connect_Server.s_server_name;
                            double value = double.Parse(Connect_Server.SpeedIndex);
                            string status = Connect_Server.ServerStatus;

                            Dispatcher.Invoke(() =>
                            {
                                // The reset button sits at 265 when a server is shown and moves
                                // back to 220 in the idle layout.
                                bt_ConnectReset.Margin = new Thickness(0, 265, 0, 0);
                            });
                            // Transitional text is written only while Thr_Connect runs.
                            // Thr_Traffic skips its passes during that time, so the two loops do
                            // not both write tblk_ConnectStatus_Traffic.
                            if (Module_Main.ConnectingStatus == "CONNECT")
                            {
                                if (Thr_Connect != null && Thr_Connect.IsAlive)
                                {
                                    Dispatcher.Invoke(() =>
                                    {
                                        tblk_ConnectStatus_Traffic.Text = "연결중 입니다.";
                                    });
                                }
                            }
                            if (Module_Main.ConnectingStatus == "DISCONNECT")
                            {
                                if (Thr_Connect != null && Thr_Connect.IsAlive)
                                {
                                    Dispatcher.Invoke(() =>
                                    {
                                        tblk_ConnectStatus_Traffic.Text = "연결을 끊는중 입니다.";
                                    });
                                }
                            }
                            Dispatcher.Invoke(() =>
                            {
                                // Each Dispatcher.Invoke is a separate blocking round trip to the
                                // UI thread, so the redraw arrives as a sequence of small updates
                                // rather than one.
                                UCTL_Loding.Visibility = tblk_ConnectStatus_Traffic.Visibility = tblk_ConnectStatus_Time.Visibility = wpn_ServerInfo.Visibility = Visibility.Visible;
                            });

                            Dispatcher.Invoke(() =>
                            {
                                tblk_ConnectStatus_S.Visibility = Visibility.Collapsed;
                            });

                            Dispatcher.Invoke(() =>
                            {
                                IMG.Source =
                                    new BitmapImage(new Uri(
                                        "pack://siteoforigin:,,,/Resources/img_panda_on.png",
                                        UriKind.RelativeOrAbsolute));
                            });
                            Dispatcher.Invoke(() =>
                            {
                                wpn_ServerInfo.Visibility = Visibility.Visible;
                            });
                            Dispatcher.Invoke(() =>
                            {
                                // A null Photos value makes the Uri constructor throw inside
                                // Invoke. The exception comes back to this thread and is logged by
                                // the general catch.
                                IMG_Country.Source = new BitmapImage(new Uri(
                                    photo,
                                    UriKind.RelativeOrAbsolute));
                            });
                            Dispatcher.Invoke(() =>
                            {
                                tblk_Country.Text = country;
                            });
                            Dispatcher.Invoke(() =>
                            {
                                pgb_Server.Value = value;
                            });
                            Dispatcher.Invoke(() =>
                            {
                                tlbk_VPNPing.Text = status;
                            });
                            Dispatcher.Invoke(() =>
                            {
                                // Hidden rather than collapsed, so the layout keeps its space
                                // while the protocol choice is out of reach during a connection.
                                gd_ConnectOption.Visibility = Visibility.Hidden;
                            });
                        }
                        else
                        {
                            // Idle layout: the status prompt shows, the loading indicator, times
                            // and server info collapse, and the protocol options return so a mode
                            // can be chosen.
                            Dispatcher.Invoke(() =>
                            {
                                bt_ConnectReset.Margin = new Thickness(0, 220, 0, 0);
                            });

                            Dispatcher.Invoke(() =>
                            {
                                tblk_ConnectStatus_S.Visibility = Visibility.Visible;
                            });

                            Dispatcher.Invoke(() =>
                            {
                                UCTL_Loding.Visibility = tblk_ConnectStatus_Traffic.Visibility = tblk_ConnectStatus_Time.Visibility = wpn_ServerInfo.Visibility = Visibility.Collapsed;
                            });
                            Dispatcher.Invoke(() =>
                            {
                                IMG.Source =
                                    new BitmapImage(new Uri(
                                        "pack://siteoforigin:,,,/Resources/btn_panda_off.png",
                                        UriKind.RelativeOrAbsolute));
                            });

                            Dispatcher.Invoke(() =>
                            {
                                gd_ConnectOption.Visibility = Visibility.Visible;
                            });
                        }
                    }
                    catch (TaskCanceledException)
                    {
                        // A cancelled Invoke means the dispatcher is shutting down, so the loop
                        // ends.
                        return;
                    }
                    catch (ThreadAbortException)
                    {
                        // When the thread is aborted, the panel is first reset to the off image
                        // and then the thread returns.
                        try
                        {
                            Dispatcher.Invoke(() =>
                            {
                                UCTL_Loding.Visibility = wpn_ServerInfo.Visibility = Visibility.Collapsed;
                                IMG.Source =
                                    new BitmapImage(new Uri(
                                        "pack://siteoforigin:,,,/Resources/btn_panda_off.png",
                                        UriKind.RelativeOrAbsolute));
                            });
                        }
                        catch (TaskCanceledException)
                        {
                            return;
                        }
                        return;
                    }
                    catch (Exception ex)
                    {
                        Module_Main.SaveExceptionMessage(ex.ToString());
                    }

                    // The half-second pause also follows a logged exception, so an error that
                    // keeps repeating is logged twice a second.
                    Thread.Sleep(500);
                }
            });
            Thr_ServerChecker.IsBackground = true;
            Thr_ServerChecker.Start();

            // Elapsed-time loop, running once a second. With no server it waits. While a connect
            // or a list fetch runs, it shows the wait text. Otherwise it prints the minutes and
            // seconds since ConnectTime.
            Thr_ConnectTime = new Thread(() =>
            {
                while (true)
                {
                    {
                        try
                        {
                            if (Connect_Server == null)
                            {
                                Thread.Sleep(1000);
                                continue;
                            }
                            // The wait text only replaces the clock. Once the wait ends, the time
                            // shown still counts from ConnectTime, not from the end of the wait.
                            if (Thr_Connect != null && Thr_Connect.IsAlive || Thr_GETServerList != null && Thr_GETServerList.IsAlive)
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    tblk_ConnectStatus_Time.Text = "잠시만 기다려주세요.";
                                });
                                Thread.Sleep(1000);
                                continue;
                            }
                            DateTime dt = DateTime.Now;
                            TimeSpan ts = dt - ConnectTime;

                            // Minutes come from TotalMinutes with the fraction cut off at the
                            // point, so they grow past 59. For example, 75 minutes 5 seconds gives
                            // 75.08…, then "75", and with seconds "05" the text is "75 : 05".
                            string Minutes = ts.TotalMinutes.ToString();
                            string Seconds = ts.Seconds.ToString();

                            if (Minutes.Contains("."))
                                Minutes = Minutes.Split('.')[0].Trim();

                            if (Seconds.Contains("."))
                                Seconds = Seconds.Split('.')[0].Trim();

                            // Single digits get a leading zero; longer values are left as they
                            // are.
                            if (Minutes.Length == 1)
                                Minutes = "0" + Minutes;

                            if (Seconds.Length == 1)
                                Seconds = "0" + Seconds;


                            Dispatcher.Invoke(() =>
                            {
                                tblk_ConnectStatus_Time.Text = Minutes + " : " + Seconds;
                            });
                        }
                        catch (ThreadAbortException)
                        {
                            // An abort, or a cancelled Invoke during shutdown, ends the thread.
                            return;
                        }
                        catch (TaskCanceledException)
                        {
                            return;
                        }
                        catch (Exception exx)
                        {
                            Debug.WriteLine(exx.ToString());
                            continue;
                        }
                    }
                    Thread.Sleep(1000);
                }
            })
            { IsBackground = true };
            Thr_ConnectTime.Start();

            // Traffic loop, running once a second. It reads a byte counter chosen by
            // s_server_type, converts it to kilobytes and writes it with a unit picked by size.
            // IKEV and WG read the interface named "CylaNor". STEALTH reads the first adapter
            // whose description contains "TAP-Windows Adapter". SSR reads the per-server totals
            // kept by Module_Main.SSRController. A server type that matches none of these writes
            // nothing.
            Thr_Traffic = new Thread(() =>
            {
                while (true)
                {
                    try
                    {
                        // Read on every pass before any check, including for SSR, which does not
                        // use it.
                        NetworkInterface[] NetInt = NetworkInterface.GetAllNetworkInterfaces();
                        NetworkInterface PandaNet = null;

                        if (Connect_Server == null)
                        {
                            Thread.Sleep(1000);
                            continue;
                        }

                        // Paused while a connect or disconnect runs, so the transitional text from
                        // Thr_ServerChecker stays visible.
                        if (Thr_Connect != null && Thr_Connect.IsAlive)
                        {
                            Thread.Sleep(1000);
                            continue;
                        }

                        // IKEV and WG both read counters from the network interface named
                        // "CylaNor". Its counters start from zero each time the interface comes
                        // up, so no baseline is subtracted.
                        if (Connect_Server.s_server_type == "IKEV")
                        {
                            if (NetInt.Any(x => x.Name == "CylaNor"))
                            {
                                PandaNet = NetInt.Where(x => x.Name == "CylaNor").FirstOrDefault();

                                if (PandaNet != null && PandaNet.OperationalStatus == OperationalStatus.Up)
                                {
                                    try
                                    {
                                        // Integer division truncates: 1,500 bytes sent plus 700
                                        // received makes 2,200 bytes, which gives 2 KB.
                                        long trf = (PandaNet.GetIPv4Statistics().BytesSent + PandaNet.GetIPv4Statistics().BytesReceived) / 1024;

                                        // Under 1024 KB the figure is shown in KB, under 1024 MB in
                                        // MB, and from there on in GB.
                                        if (trf / 1024 < 1)
                                        {
                                            Dispatcher.Invoke(() =>
                                            {
                                                tblk_ConnectStatus_Traffic.Text = "사용량 : " + trf.ToString() + " KB";
                                            });
                                        }
                                        else if (trf / 1024 < 1024)
                                        {
                                            // The MB text is cut, not rounded, to two decimals by
                                            // keeping up to two characters after the point. For
                                            // example, 3417 / 1024 = 3.3369… is shown as "3.33 MB". A
                                            // whole number with no point is shown as is.
                                            var v = (double)trf / 1024;

                                            var MB = v.ToString();
                                            if (MB.Contains('.'))
                                                MB = MB.Substring(0, Math.Min(MB.Length, MB.IndexOf('.') + 3));

                                            Dispatcher.Invoke(() =>
                                            {
                                                tblk_ConnectStatus_Traffic.Text = "사용량 : " + MB + " MB";
                                            });
                                        }
                                        else
                                        {
                                            // This branch covers 1024 MB and up. For example,
                                            // 1,572,864 KB is 1536 MB, and 1536 / 1024 = 1.5 is
                                            // shown as "1.5 GB". Up to three decimals are kept by
                                            // the same cut-off as the MB text, so 1.23456 shows as
                                            // "1.234".
                                            var v = (double)(trf / 1024) / 1024;
                                            if (Math.Truncate(v) > 0)
                                            {
                                                v = (double)trf / 1024 / 1024;

                                                var GB = v.ToString();
                                                if (GB.Contains('.'))
                                                    GB = GB.Substring(0, Math.Min(GB.Length, GB.IndexOf('.') + 4));


                                                Dispatcher.Invoke(() =>
                                                {
                                                    tblk_ConnectStatus_Traffic.Text = "사용량 :" + GB + " GB";
                                                });
                                            }

                                        }
                                    }
                                    catch (ThreadAbortException)
                                    {
                                        return;
                                    }
                                    catch
                                    {
                                        // A failure reading statistics waits five seconds and goes
                                        // straight to the next pass, skipping the one-second pause
                                        // at the end of the loop.
                                        Thread.Sleep(5000);
                                        continue;
                                    }
                                }
                            }
                            else
                            {
                                // When the interface does not exist yet but Module_Main.VPNstatus
                                // reports a connection, zero is shown. An interface that exists
                                // but is not up leaves the text as it was.
                                if (Module_Main.VPNstatus())
                                {
                                    Dispatcher.Invoke(() =>
                                    {
                                        tblk_ConnectStatus_Traffic.Text = "사용량 : 0 KB";
                                    });
                                }
                            }
                        }
                        else if (Connect_Server.s_server_type == "STEALTH")
                        {
                            if (NetInt.Any(x => x.Description.Contains("TAP-Windows Adapter")))
                            {
                                // First is reached only after Any has found a match, so an element
                                // exists. With several TAP adapters, the first one enumerated is
                                // used.
                                PandaNet = NetInt.Where(x => x.Description.Contains("TAP-Windows Adapter")).First();
                            }

                            // No matching adapter leaves PandaNet null and the text unchanged,
                            // unlike the IKEV branch, which writes zero.
                            if (PandaNet != null && PandaNet.OperationalStatus == OperationalStatus.Up)
                            {
                                try
                                {
                                    Debug.WriteLine($"{PandaNet.GetIPv4Statistics().BytesSent} + {PandaNet.GetIPv4Statistics().BytesReceived} = {(PandaNet.GetIPv4Statistics().BytesSent + PandaNet.GetIPv4Statistics().BytesReceived)} | {Module_Main.InitStealthTraffic}");
                                    // Unlike the IKEV and WG branches, the value in
                                    // Module_Main.InitStealthTraffic is subtracted, so the figure
                                    // counts from whatever that field holds. If the counters fall
                                    // below it, the difference is negative and lands in the KB
                                    // branch.
                                    long trf = (PandaNet.GetIPv4Statistics().BytesSent + PandaNet.GetIPv4Statistics().BytesReceived - Module_Main.InitStealthTraffic) / 1024;

                                    if (trf / 1024 < 1)
                                    {
                                        Dispatcher.Invoke(() =>
                                        {
                                            tblk_ConnectStatus_Traffic.Text = "사용량 : " + trf.ToString() + " KB";
                                        });
                                    }
                                    else if (trf / 1024 < 1024)
                                    {
                                        var v = (double)trf / 1024;

                                        var MB = v.ToString();
                                        if (MB.Contains('.'))
                                            MB = MB.Substring(0, Math.Min(MB.Length, MB.IndexOf('.') + 3));

                                        Dispatcher.Invoke(() =>
                                        {
                                            tblk_ConnectStatus_Traffic.Text = "사용량 : " + MB + " MB";
                                        });
                                    }
                                    else
                                    {
                                        var v = (double)(trf / 1024) / 1024;
                                        if (Math.Truncate(v) > 0)
                                        {
                                            v = (double)trf / 1024 / 1024;

                                            var GB = v.ToString();
                                            if (GB.Contains('.'))
                                                GB = GB.Substring(0, Math.Min(GB.Length, GB.IndexOf('.') + 4));



                                            Dispatcher.Invoke(() =>
                                            {
                                                tblk_ConnectStatus_Traffic.Text = "사용량 :" + GB + " GB";
                                            });
                                        }

                                    }
                                }
                                catch (ThreadAbortException)
                                {
                                    return;
                                }
                                catch
                                {
                                    Thread.Sleep(5000);
                                    continue;
                                }
                            }
                        }
                        else if (Connect_Server.s_server_type == "SSR")
                        {
                            // SSR figures come from the controller's transfer table. Until the
                            // controller exists, and until it has an entry keyed by this server's
                            // s_server_domain, the loop waits a second and tries again.
                            if (Module_Main.SSRController == null)
                            {
                                Thread.Sleep(1000);
                                continue;
                            }

                            foreach (var s in Module_Main.SSRController._transfer.servers)
                            {
                                Debug.WriteLine("s.Key::" + s.Key);
                            }
                            if (!Module_Main.SSRController._transfer.servers.ContainsKey(Connect_Server.s_server_domain))
                            {
                                Thread.Sleep(1000);
                                continue;
                            }

                            // Upload and download totals are added before the kilobyte division.
                            // For example, 3 MB up and 1 MB down make 4,194,304 bytes, which gives
                            // 4096 KB, and the MB branch shows "4 MB" because the whole number has
                            // no point to cut.
                            long trf = (((ServerTrans)Module_Main.SSRController._transfer.servers[Connect_Server.s_server_domain]).totalUploadBytes + ((ServerTrans)Module_Main.SSRController._transfer.servers[Connect_Server.s_server_domain]).totalDownloadBytes) / 1024;

                            if (trf / 1024 < 1)
                            {
                                Dispatcher.Invoke(() =>
                                {
                                    tblk_ConnectStatus_Traffic.Text = "사용량 : " + trf.ToString() + " KB";
                                });
                            }
                            else if (trf / 1024 < 1024)
                            {
                                var v = (double)trf / 1024;

                                var MB = v.ToString();
                                if (MB.Contains('.'))
                                    MB = MB.Substring(0, Math.Min(MB.Length, MB.IndexOf('.') + 3));

                                Dispatcher.Invoke(() =>
                                {
                                    tblk_ConnectStatus_Traffic.Text = "사용량 : " + MB + " MB";
                                });
                            }
                            else
                            {
                                var v = (double)(trf / 1024) / 1024;
                                if (Math.Truncate(v) > 0)
                                {
                                    v = (double)trf / 1024 / 1024;

                                    var GB = v.ToString();
                                    if (GB.Contains('.'))
                                        GB = GB.Substring(0, Math.Min(GB.Length, GB.IndexOf('.') + 4));


                                    Dispatcher.Invoke(() =>
                                    {
                                        tblk_ConnectStatus_Traffic.Text = "사용량 :" + GB + " GB";
                                    });
                                }

                            }
                        }
                        else if (Connect_Server.s_server_type == "WG")
                        {
                            // WG uses the same interface name and the same handling as the IKEV
                            // branch.
                            if (NetInt.Any(x => x.Name == "CylaNor"))
                            {
                                PandaNet = NetInt.Where(x => x.Name == "CylaNor").FirstOrDefault();

                                if (PandaNet != null && PandaNet.OperationalStatus == OperationalStatus.Up)
                                {
                                    try
                                    {
                                        long trf = (PandaNet.GetIPv4Statistics().BytesSent + PandaNet.GetIPv4Statistics().BytesReceived) / 1024;

                                        if (trf / 1024 < 1)
                                        {
                                            Dispatcher.Invoke(() =>
                                            {
                                                tblk_ConnectStatus_Traffic.Text = "사용량 : " + trf.ToString() + " KB";
                                            });
                                        }
                                        else if (trf / 1024 < 1024)
                                        {
                                            var v = (double)trf / 1024;

                                            var MB = v.ToString();
                                            if (MB.Contains('.'))
                                                MB = MB.Substring(0, Math.Min(MB.Length, MB.IndexOf('.') + 3));

                                            Dispatcher.Invoke(() =>
                                            {
                                                tblk_ConnectStatus_Traffic.Text = "사용량 : " + MB + " MB";
                                            });
                                        }
                                        else
                                        {
                                            var v = (double)(trf / 1024) / 1024;
                                            if (Math.Truncate(v) > 0)
                                            {
                                                v = (double)trf / 1024 / 1024;

                                                var GB = v.ToString();
                                                if (GB.Contains('.'))
                                                    GB = GB.Substring(0, Math.Min(GB.Length, GB.IndexOf('.') + 4));


                                                Dispatcher.Invoke(() =>
                                                {
                                                    tblk_ConnectStatus_Traffic.Text = "사용량 :" + GB + " GB";
                                                });
                                            }

                                        }
                                    }
                                    catch (ThreadAbortException)
                                    {
                                        return;
                                    }
                                    catch
                                    {
                                        Thread.Sleep(5000);
                                        continue;
                                    }
                                }
                            }
                            else
                            {
                                if (Module_Main.VPNstatus())
                                {
                                    Dispatcher.Invoke(() =>
                                    {
                                        tblk_ConnectStatus_Traffic.Text = "사용량 : 0 KB";
                                    });
                                }
                            }
                        }


                    }
                    catch (ThreadAbortException)
                    {
                        return;
                    }
                    catch (Exception ex)
                    {
                        // Any other error waits five seconds and skips the one-second pause.
                        Debug.WriteLine(ex.ToString());
                        Thread.Sleep(5000);
                        continue;
                    }
                    Thread.Sleep(1000);
                }
            });

            Thr_Traffic.IsBackground = true;
            Thr_Traffic.Start();
        }


        /// <summary>
        /// Asks Process.Start to open a fixed page, and swallows any failure to start it.
        /// </summary>
        private void IMG_HOME_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Process.Start("https://www.vpn-home.example");
            }
            catch
            {
            }
        }

        private void IMG_MINI_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainWindow._MainWindow.WindowState = WindowState.Minimized;
        }

        private void IMG_CLOSE_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainWindow._MainWindow.Close();
        }



        private void Bd_Start_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Checks run in a fixed order. A running list fetch is refused first, then an empty
        /// ConnectMode, so a connected user with no mode set is asked to choose one. With a
        /// connection held in Module_Main.Connect_Server, Yes calls ConnectVPN with the current
        /// mode and that server on the UI thread, not through Thr_Connect, so the loops' IsAlive
        /// checks do not see it. Otherwise the server list opens.
        /// </summary>
        private void Bt_ConnectReset_Click(object sender, RoutedEventArgs e)
        {
            if (Thr_GETServerList != null && Thr_GETServerList.IsAlive)
            {
                MessageBox.Show("서버리스트 갱신중입니다 잠시만 기다려주세요.");
                return;
            }

            if (Module_Main.EnvironmentInfo.ConnectMode == "")
            {
                Module_Main.ShowMessageBox("CylaNor", "연결방식을 선택해주세요.");
                return;
            }
            else if (Module_Main.Connect_Server != null)
            {
                if (MessageBox.Show("VPN ( "+Module_Main.EnvironmentInfo.ConnectMode+" ) 접속중 입니다. 다른 서버로 변경하시겠습니까?", "CylaNor", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    Module_Main.ConnectVPN(Module_Main.EnvironmentInfo.ConnectMode, Module_Main.Connect_Server, true, true);
                }
            }
            else
            {
                object _ChildPage = new UCTL_ServerList(MainWindow._win_SubContent);
                Show_SUBCONTENT(_ChildPage);
            }
        }


        private void Bt_MyAccount_Click(object sender, RoutedEventArgs e)
        {
            object _ChildPage = new UCTL_MyAccount(MainWindow._win_SubContent);
            Show_SUBCONTENT(_ChildPage);
        }

        private void Bt_Alram_Click(object sender, RoutedEventArgs e)
        {
            // The badge is cleared at once and ReadCount is set to "0". The next Thr_StatusChecker
            // pass overwrites both with its own count.
            ReadCount = "0";

            tblk_Alarmbedgee.Text = "";
            bd_AlarmBedge.Visibility = Visibility.Collapsed;

            object _ChildPage = new UCTL_Alarm(MainWindow._win_SubContent);
            Show_SUBCONTENT(_ChildPage);
        }

        private void Bt_Charge_Click(object sender, RoutedEventArgs e)
        {
            object _ChildPage = new UCTL_Charge(MainWindow._win_SubContent);
            Show_SUBCONTENT(_ChildPage);
        }

        private void Bt_ChinaPass_Click(object sender, RoutedEventArgs e)
        {
            object _ChildPage = new UCTL_ChinaPass(MainWindow._win_SubContent);
            Show_SUBCONTENT(_ChildPage);
        }

        private void Bt_Setting_Click(object sender, RoutedEventArgs e)
        {
            object _ChildPage = new UCTL_Setting(MainWindow._win_SubContent);
            Show_SUBCONTENT(_ChildPage);
        }

        private void Bt_More_Click(object sender, RoutedEventArgs e)
        {
            object _ChildPage = new UCTL_UserCenter(MainWindow._win_SubContent);
            Show_SUBCONTENT(_ChildPage);
        }

        /// <summary>
        /// Click on the main image. If a connect or disconnect thread is running, it is aborted,
        /// which cancels that attempt. Otherwise, unless the list is loading, a new Thr_Connect
        /// connects with the saved mode when Module_Main.Connect_Server is null, or disconnects
        /// when it is set. The decision reads Module_Main.Connect_Server, while the disconnect call
        /// passes this class's Connect_Server.
        /// </summary>
        private void IMG_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Thr_Connect != null && Thr_Connect.IsAlive)
            {
                Thr_Connect.Abort();
            }
            else if (Thr_GETServerList != null && Thr_GETServerList.IsAlive)
            {
                MessageBox.Show("서버리스트 갱신중입니다 잠시만 기다려주세요.");
                return;
            }
            else
            {
                try
                {
                    {
                        Thr_Connect = new Thread(() =>
                        {
                            if (Module_Main.Connect_Server == null)
                            {
                                if (Module_Main.EnvironmentInfo.ConnectMode == "")
                                {
                                    // An empty mode only shows a message, and the thread ends
                                    // without connecting.
                                    Module_Main.ShowMessageBox("CylaNor", "연결방식을 선택해주세요.");
                                }
                                else
                                    Module_Main.ConnectVPN(Module_Main.EnvironmentInfo.ConnectMode, null, true, true);
                            }
                            else
                            {
                                if (Module_Main.Connect_Server == null)
                                    return;

                                Module_Main.DisConnectVPN(Connect_Server, "CylaNor");
                            }
                        })
                        { IsBackground = true };
                        Thr_Connect.Start();
                    }
                }
                catch (Exception ex)
                {
                    // Only a failure to create or start the thread reaches this catch, and its
                    // text is shown to the user.
                    MessageBox.Show(ex.ToString());
                }
            }
        }

        private void Bt_ServerChange_Click(object sender, RoutedEventArgs e)
        {
            if (Thr_GETServerList != null && Thr_GETServerList.IsAlive)
            {
                MessageBox.Show("서버리스트 갱신중입니다 잠시만 기다려주세요.");
                return;
            }

            object _ChildPage = new UCTL_ServerList(MainWindow._win_SubContent);
            Show_SUBCONTENT(_ChildPage);
        }

        /// <summary>
        /// Replaces any existing side window with a new one placed just left of the main window at
        /// the same top. For example, a main window with Left 800 and Width 400 puts the new one at
        /// Left 400. When no side window exists yet, the new one is not positioned and opens
        /// wherever the window places itself.
        /// </summary>
        private void Show_SUBCONTENT(object CONTENT)
        {
            try
            {
                if (MainWindow._win_SubContent != null)
                {
                    MainWindow._win_SubContent.Close();
                    MainWindow._win_SubContent = new Win_SubContent();
                    MainWindow._win_SubContent.Left = MainWindow._MainWindow.Left - MainWindow._MainWindow.Width;
                    MainWindow._win_SubContent.Top = MainWindow._MainWindow.Top;

                    MainWindow._win_SubContent.CC_Content.Content = CONTENT;

                    MainWindow._win_SubContent.Show();
                }
                else
                {
                    MainWindow._win_SubContent = new Win_SubContent();
                    MainWindow._win_SubContent.CC_Content.Content = CONTENT;
                    MainWindow._win_SubContent.Show();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }

        private void Img_banner_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the banner target held in Module_Main. Unlike the home icon handler, there is
            // no try/catch, so a failure to start it propagates from this handler; the three
            // handlers below behave the same way.
            Process.Start(Module_Main.Banner_URL);
        }

        private void IMG_Katalk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start(Module_Main.KaKaoLink);
        }

        private void IMG_Wechat_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start(Module_Main.WechatLink);
        }

        private void IMG_LiveChat_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start(Module_Main.RealTalkLink);
        }

        /// <summary>
        /// Toggles the server list. An existing side window is closed; otherwise a new one opens
        /// with the list. It refuses while the list is loading and does nothing until DIC_Server
        /// holds at least the three entries the fetch thread seeds.
        /// </summary>
        private void Bt_SubPopup_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow._win_SubContent != null)
            {
                MainWindow._win_SubContent.Close();
            }
            else
            {
                if (Thr_GETServerList != null && Thr_GETServerList.IsAlive)
                {
                    MessageBox.Show("서버리스트 갱신중입니다 잠시만 기다려주세요.");
                    return;
                }

                if (Module_Main.DIC_Server.Count < 3)
                    return;

                MainWindow._win_SubContent = new Win_SubContent();
                MainWindow._win_SubContent.CC_Content.Content = new UCTL_ServerList(MainWindow._win_SubContent);
                MainWindow._win_SubContent.Show();
            }
        }

        /// <summary>
        /// Pattern shared by all four Checked handlers: this protocol's labels turn white and the
        /// rest grey, the mode and its IsUsing flag are stored, and the other boxes are unchecked.
        /// An open server list is then refreshed for the new mode, unless Thr_Connect is running.
        /// </summary>
        private void Chk_IKEV2_Checked(object sender, RoutedEventArgs e)
        {
            tblk_IKEV2.Foreground = tblk_subIKEV2.Foreground = new SolidColorBrush(Colors.White);
            tblk_Stealth.Foreground = tblk_subStealth.Foreground = tblk_SSR.Foreground = tblk_subSSR.Foreground = tblk_WG.Foreground = tblk_subWG.Foreground = (Brush)new BrushConverter().ConvertFrom("#717888");

            if (chk_IKEV2.IsChecked == true)
            {
                Module_Main.EnvironmentInfo.ConnectMode = "IKEV";
                Module_Main.EnvironmentInfo.IsUsingIKEV = true;

                // Unchecking the others fires their Unchecked handlers. Those find this box still
                // checked, so they only clear their own IsUsing flag.
                chk_Stealth.IsChecked = chk_SSR.IsChecked = chk_WG.IsChecked = false;
            }
            else
                Module_Main.EnvironmentInfo.IsUsingIKEV = false;

            if (Thr_Connect != null && Thr_Connect.IsAlive)
            {
                return;
            }

            ChangedServerList();
        }

        private void Chk_Stealth_Checked(object sender, RoutedEventArgs e)
        {
            // Same steps as the IKEV handler, applied to STEALTH.
            tblk_Stealth.Foreground = tblk_subStealth.Foreground = new SolidColorBrush(Colors.White);
            tblk_IKEV2.Foreground = tblk_subIKEV2.Foreground = tblk_SSR.Foreground = tblk_subSSR.Foreground = tblk_WG.Foreground = tblk_subWG.Foreground = (Brush)new BrushConverter().ConvertFrom("#717888");

            if (chk_Stealth.IsChecked == true)
            {
                Module_Main.EnvironmentInfo.ConnectMode = "STEALTH";
                Module_Main.EnvironmentInfo.IsUsingSTEALTH = true;

                chk_IKEV2.IsChecked = chk_SSR.IsChecked = chk_WG.IsChecked = false;
            }
            else
                Module_Main.EnvironmentInfo.IsUsingSTEALTH = false;

            if (Thr_Connect != null && Thr_Connect.IsAlive)
            {
                return;
            }

            ChangedServerList();
        }

        private void Chk_SSR_Checked(object sender, RoutedEventArgs e)
        {
            // Same steps as the IKEV handler, applied to SSR.
            tblk_SSR.Foreground = tblk_subSSR.Foreground = new SolidColorBrush(Colors.White);
            tblk_IKEV2.Foreground = tblk_subIKEV2.Foreground = tblk_Stealth.Foreground = tblk_subStealth.Foreground = tblk_WG.Foreground = tblk_subWG.Foreground = (Brush)new BrushConverter().ConvertFrom("#717888");

            if (chk_SSR.IsChecked == true)
            {
                Module_Main.EnvironmentInfo.ConnectMode = "SSR";
                Module_Main.EnvironmentInfo.IsUsingSSR = true;

                chk_IKEV2.IsChecked = chk_Stealth.IsChecked = chk_WG.IsChecked = false;
            }
            else
                Module_Main.EnvironmentInfo.IsUsingSSR = false;

            if (Thr_Connect != null && Thr_Connect.IsAlive)
            {
                return;
            }

            ChangedServerList();
        }

        private void Chk_WG_Checked(object sender, RoutedEventArgs e)
        {
            // Same steps as the IKEV handler, applied to WG.
            tblk_WG.Foreground = tblk_subWG.Foreground = new SolidColorBrush(Colors.White);
            tblk_IKEV2.Foreground = tblk_subIKEV2.Foreground = tblk_Stealth.Foreground = tblk_subStealth.Foreground = tblk_SSR.Foreground = tblk_subSSR.Foreground = (Brush)new BrushConverter().ConvertFrom("#717888");

            if (chk_WG.IsChecked == true)
            {
                Module_Main.EnvironmentInfo.ConnectMode = "WG";
                Module_Main.EnvironmentInfo.IsUsingWG = true;

                chk_IKEV2.IsChecked = chk_Stealth.IsChecked = chk_SSR.IsChecked = false;
            }
            else
                Module_Main.EnvironmentInfo.IsUsingWG = false;

            if (Thr_Connect != null && Thr_Connect.IsAlive)
            {
                return;
            }

            ChangedServerList();
        }

        protected void ChangedServerList()
        {

            // Rebinds only when the side window exists and currently shows a UCTL_ServerList. Any
            // other page there is left alone, and nothing happens when there is no side window.
            if (MainWindow._win_SubContent != null && MainWindow._win_SubContent.CC_Content.Content is UCTL_ServerList)
            {
                (MainWindow._win_SubContent.CC_Content.Content as UCTL_ServerList).Bind_ServerList();
            }
        }

        private void Chk_IKEV2_Unchecked(object sender, RoutedEventArgs e)
        {
            // If this uncheck leaves all four boxes false, as happens when the checked box is
            // clicked again, the box is set back to true. That raises its Checked event again and
            // restores the mode. The flag then mirrors the box, so it ends false only when another
            // box has taken over.
            if (chk_IKEV2.IsChecked == false && chk_Stealth.IsChecked == false && chk_SSR.IsChecked == false && chk_WG.IsChecked == false)
                chk_IKEV2.IsChecked = true;
            Module_Main.EnvironmentInfo.IsUsingIKEV = chk_IKEV2.IsChecked == true;

        }

        private void Chk_Stealth_Unchecked(object sender, RoutedEventArgs e)
        {
            // Same rule as the IKEV handler: clearing the only checked box puts it back.
            if (chk_IKEV2.IsChecked == false && chk_Stealth.IsChecked == false && chk_SSR.IsChecked == false && chk_WG.IsChecked == false)
                chk_Stealth.IsChecked = true;
            Module_Main.EnvironmentInfo.IsUsingSTEALTH = chk_Stealth.IsChecked == true;
        }

        private void Chk_SSR_Unchecked(object sender, RoutedEventArgs e)
        {
            // Same rule as the IKEV handler, applied to SSR.
            if (chk_IKEV2.IsChecked == false && chk_Stealth.IsChecked == false && chk_SSR.IsChecked == false && chk_WG.IsChecked == false)
                chk_SSR.IsChecked = true;
            Module_Main.EnvironmentInfo.IsUsingSSR = chk_SSR.IsChecked == true;
        }

        private void Chk_WG_Unchecked(object sender, RoutedEventArgs e)
        {
            // Same rule as the IKEV handler, applied to WG.
            if (chk_IKEV2.IsChecked == false && chk_Stealth.IsChecked == false && chk_SSR.IsChecked == false && chk_WG.IsChecked == false)
                chk_WG.IsChecked = true;
            Module_Main.EnvironmentInfo.IsUsingWG = chk_WG.IsChecked == true;
        }

        private void Bt_MyLocation_Click(object sender, RoutedEventArgs e)
        {
            // Opens a fixed external page through Process.Start, with no try/catch around it.
            Process.Start("https://dnsleaktest.com/");
        }
    }
}
