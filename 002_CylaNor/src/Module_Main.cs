using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CylaNor.Model;
using DotRas;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shadowsocks.Controller;

namespace CylaNor
{
    /// <summary>
    /// Shared state and calls of the program: the web API, the VPN in its four modes, messages
    /// and the log. No field or signature here has a WPF type, so the class loads without WPF.
    /// </summary>
    public static class Module_Main
    {
        #region Variable.

        public static readonly string StartupPath = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// The API's address is METHOD + HOST + path, taken from the exe's App.config.
        /// </summary>
        public static string METHOD = ConfigurationManager.AppSettings["Method"] ?? "http://";
        public static string HOST = ConfigurationManager.AppSettings["Host"] ?? "127.0.0.1:8080";

        public static string ProductVersion = typeof(Module_Main).Assembly.GetName().Version.ToString(3);

        public static EnvironmentInfo EnvironmentInfo = EnvironmentInfo.Load(Path.Combine(StartupPath, "Environment.json"));
        public static MemberInfo MyInfo = new MemberInfo();

        /// <summary>
        /// The session the API handed out at login; a later login of the same account ends it.
        /// </summary>
        private static string LoginToken = "";

        public static string Banner_ImageLocation = "";
        public static string Banner_BackColor = "#E3E0E7";
        public static string Banner_URL = "";
        public static string KaKaoLink = "";
        public static string WechatLink = "";
        public static string RealTalkLink = "";

        /// <summary>
        /// DIC_Servers holds the lists as the API sent them; DIC_Server the ones the views show.
        /// </summary>
        public static Dictionary<string, ObservableCollection<Server>> DIC_Servers = new Dictionary<string, ObservableCollection<Server>>();
        public static Dictionary<string, ObservableCollection<Server>> DIC_Server = new Dictionary<string, ObservableCollection<Server>>();
        public static string Refresh_ServerListTime = "";

        public static string ConnectingStatus = "DISCONNECT";
        public static long InitStealthTraffic;
        public static ShadowsocksController SSRController;
        private static Process OpenVPNProcess;

        /// <summary>
        /// One value with UCTL_MainView.Connect_Server, whose setter tells the view.
        /// </summary>
        public static Server Connect_Server
        {
            get { return UCTL_MainView.Connect_Server; }
            set { UCTL_MainView.Connect_Server = value; }
        }
        #endregion

        #region Message and log.

        /// <summary>
        /// Shows a message from any thread on the UI thread, over the main window unless
        /// ownedByMain is false (a window of its own is in front). The detail goes to the log.
        /// </summary>
        public static void ShowMessageBox(string title, string message, string detail = null, bool ownedByMain = true)
        {
            if (detail != null)
                SaveExceptionMessage(detail);
            try
            {
                SHOW_MessageBox(title, message, ownedByMain);
            }
            catch (Exception ex)
            {
                SaveExceptionMessage(message + Environment.NewLine + ex);
            }
        }

        private static void SHOW_MessageBox(string title, string message, bool ownedByMain)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (ownedByMain && MainWindow._MainWindow != null && MainWindow._MainWindow.IsVisible)
                    MessageBox.Show(MainWindow._MainWindow, message, title);
                else
                    MessageBox.Show(message, title);
            });
        }

        public static void SaveExceptionMessage(string message)
        {
            try
            {
                lock (StartupPath)
                    File.AppendAllText(Path.Combine(StartupPath, "error.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
            }
            catch
            {
            }
        }
        #endregion

        #region Web API.

        /// <summary>
        /// Posts the form to the API and returns its answer when "result" is "OK". Otherwise null:
        /// the API's message, or a network message, is shown unless silent.
        /// </summary>
        private static JObject REQUEST(string path, bool silent, params string[] nameValues)
        {
            try
            {
                NameValueCollection form = new NameValueCollection { { "token", LoginToken } };
                for (int i = 0; i + 1 < nameValues.Length; i += 2)
                    form.Add(nameValues[i], nameValues[i + 1]);
                using (WebClient wc = new WebClient())
                {
                    JObject jobj = JObject.Parse(Encoding.UTF8.GetString(wc.UploadValues(METHOD + HOST + path, form)));
                    if ((string)jobj["result"] == "OK")
                        return jobj;
                    if (!silent)
                        ShowMessageBox("CylaNor", (string)jobj["message"]);
                }
            }
            catch (Exception ex)
            {
                SaveExceptionMessage(ex.ToString());
                if (!silent)
                    ShowMessageBox("CylaNor", "네트워크 상태가 원활하지 않습니다. 잠시후 다시 시도해주세요.");
            }
            return null;
        }

        /// <summary>
        /// Logs in, fills MyInfo, the banner and chat links, and keeps id and password for auto
        /// login. A refusal is shown with the API's reason.
        /// </summary>
        public static bool GET_Login(string id, string pw)
        {
            JObject jobj = REQUEST("/api/login", false, "m_id", id, "m_pw", pw);
            if (jobj == null)
                return false;

            LoginToken = (string)jobj["token"];
            MyInfo = jobj["data"].ToObject<MemberInfo>();
            MyInfo.m_pw = pw;
            Banner_ImageLocation = (string)jobj["banner_image"];
            Banner_BackColor = (string)jobj["banner_color"];
            Banner_URL = (string)jobj["banner_url"];
            KaKaoLink = (string)jobj["kakao"];
            WechatLink = (string)jobj["wechat"];
            RealTalkLink = (string)jobj["realtalk"];
            EnvironmentInfo.LoginID = id;
            EnvironmentInfo.LoginPW = pw;
            return true;
        }

        /// <summary>
        /// True once the API says this login has ended, as when the account logged in elsewhere.
        /// </summary>
        public static bool GET_LogoutStatus()
        {
            JObject jobj = REQUEST("/api/logoutstatus", true);
            return jobj != null && (string)jobj["logout"] == "Y";
        }

        /// <summary>
        /// Fills DIC_Servers with the smart, recent and recommended lists, with the saved
        /// favourites marked. Null when the list could not be had.
        /// </summary>
        public static Dictionary<string, ObservableCollection<Server>> GET_ServerList(string country, string type, bool silent)
        {
            JObject jobj = REQUEST("/api/serverlist", silent, "country", country, "type", type);
            if (jobj == null)
                return null;

            HashSet<string> favorites = READ_Favorites();
            Dictionary<string, ObservableCollection<Server>> servers = new Dictionary<string, ObservableCollection<Server>>();
            foreach (string key in new[] { "smartdata", "lastcondata", "recomdata" })
            {
                servers[key] = jobj[key].ToObject<ObservableCollection<Server>>();
                foreach (Server server in servers[key])
                    server.favoriteYN = favorites.Contains(server.s_idx) ? "Y" : "N";
            }
            DIC_Servers = servers;
            Refresh_ServerListTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            return DIC_Servers;
        }

        public static void Refresh_ServerList()
        {
            GET_ServerList("", "", false);
        }

        /// <summary>
        /// Every listed server once, in list order.
        /// </summary>
        public static List<Server> Get_ALLServerList()
        {
            return DIC_Servers.Values.SelectMany(x => x).GroupBy(x => x.s_idx).Select(x => x.First()).ToList();
        }

        /// <summary>
        /// Flips the favourite flag of the server in every list and returns the new flag.
        /// </summary>
        public static string INPUT_FavoriteServer(Server server)
        {
            string favoriteYN = server.favoriteYN == "Y" ? "N" : "Y";
            foreach (Server s in DIC_Servers.Values.SelectMany(x => x).Where(x => x.s_idx == server.s_idx))
                s.favoriteYN = favoriteYN;
            return favoriteYN;
        }

        /// <summary>
        /// Keeps the favourites beside the exe, so that they outlive a restart.
        /// </summary>
        public static void SaveServerList()
        {
            try
            {
                HashSet<string> favorites = new HashSet<string>(DIC_Servers.Values.SelectMany(x => x).Where(x => x.favoriteYN == "Y").Select(x => x.s_idx));
                File.WriteAllText(Path.Combine(StartupPath, "Favorite.json"), JsonConvert.SerializeObject(favorites));
            }
            catch (Exception ex)
            {
                SaveExceptionMessage(ex.ToString());
            }
        }

        private static HashSet<string> READ_Favorites()
        {
            string path = Path.Combine(StartupPath, "Favorite.json");
            return File.Exists(path) ? JsonConvert.DeserializeObject<HashSet<string>>(File.ReadAllText(path)) : new HashSet<string>();
        }

        public static ObservableCollection<Alarm> GET_AlamList(bool silent)
        {
            JObject jobj = REQUEST("/api/alarmlist", silent);
            return jobj == null ? null : jobj["data"].ToObject<ObservableCollection<Alarm>>();
        }

        /// <summary>
        /// m_id, m_hp, m_email, m_expire_datetime and last_payment_info.
        /// </summary>
        public static JObject GET_MYInformation(bool silent = false)
        {
            JObject jobj = REQUEST("/api/myinfo", silent);
            return jobj == null ? null : (JObject)jobj["data"];
        }

        public static JArray GET_MYPaymentList()
        {
            JObject jobj = REQUEST("/api/paymentlist", false);
            return jobj == null ? null : (JArray)jobj["data"];
        }

        public static bool GET_UpdateInformation(string hp, string email)
        {
            if (REQUEST("/api/updateinfo", false, "m_hp", hp, "m_email", email) == null)
                return false;
            ShowMessageBox("CylaNor", "회원정보가 수정되었습니다.");
            return true;
        }

        /// <summary>
        /// Changes the password; the kept one for auto login follows.
        /// </summary>
        public static bool setPassEdit(string pw, string pw2)
        {
            if (REQUEST("/api/passedit", false, "m_pw", pw, "m_pw2", pw2) == null)
                return false;
            MyInfo.m_pw = pw;
            EnvironmentInfo.LoginPW = pw;
            return true;
        }

        /// <summary>
        /// Board codes: 1 notices, 2 FAQ (category "", PC, AOS or IOS), 4 own questions, 14 reviews.
        /// </summary>
        public static ObservableCollection<BoardItem> GET_BoardList(string code, string category)
        {
            JObject jobj = REQUEST("/api/boardlist", false, "code", code, "category", category);
            return jobj == null ? new ObservableCollection<BoardItem>() : jobj["data"].ToObject<ObservableCollection<BoardItem>>();
        }

        /// <summary>
        /// Posts to a board and returns the new post's b_idx, or "" when it was not stored.
        /// </summary>
        public static string INPUT_Question(string code, string subject, string content)
        {
            JObject jobj = REQUEST("/api/question", true, "code", code, "subject", subject, "content", content);
            return jobj == null ? "" : (string)jobj["b_idx"];
        }

        public static ObservableCollection<Charge> GET_ChargeList()
        {
            JObject jobj = REQUEST("/api/products", false);
            return jobj == null ? new ObservableCollection<Charge>() : jobj["data"].ToObject<ObservableCollection<Charge>>();
        }

        /// <summary>
        /// diposit_bank, diposit_account, account_holder and the alipay QR code's path.
        /// </summary>
        public static JObject GET_MoneyInfo()
        {
            JObject jobj = REQUEST("/api/moneyinfo", false);
            return jobj == null ? null : (JObject)jobj["data"];
        }

        /// <summary>
        /// Asks for a payment (store type ACCOUNT, ALIPAY or ZEROPAY) and returns the API's
        /// answer, or null when it was refused.
        /// </summary>
        public static string INPUT_PaymentRegi(Charge charge, string storeType, string name)
        {
            JObject jobj = REQUEST("/api/paymentregi", false, "pc_idx", charge.pc_idx, "store_type", storeType, "name", name);
            return jobj == null ? null : (string)jobj["message"];
        }

        /// <summary>
        /// di_terms, di_financial_information and di_personal_information.
        /// </summary>
        public static JObject GET_Reg()
        {
            JObject jobj = REQUEST("/api/reg", false);
            return jobj == null ? null : (JObject)jobj["data"];
        }

        public static bool mobilememberEMAILConfirm(string email)
        {
            return REQUEST("/api/emailconfirm", false, "m_email", email) != null;
        }

        public static bool setmobileOTPMemberCheck(string email, string code)
        {
            return REQUEST("/api/otpcheck", false, "m_email", email, "code", code) != null;
        }

        public static bool SET_REGI(string id, string pw, string name, string email, string hp, string messengerType, string messengerID, string zipcode, string timezone, string addr1, string addr2, string promotion)
        {
            if (REQUEST("/api/register", false, "m_id", id, "m_pw", pw, "m_name", name, "m_email", email, "m_hp", hp, "m_messenger_type", messengerType, "m_messenger_id", messengerID,
                "m_zipcode", zipcode, "m_timezone", timezone, "m_addr1", addr1, "m_addr2", addr2, "m_promotion", promotion) == null)
                return false;
            ShowMessageBox("CylaNor", "회원가입이 완료되었습니다.", null, false);
            return true;
        }

        /// <summary>
        /// The id of the account that has this email (and name and phone, where given).
        /// </summary>
        public static string GET_SearchAccount(string email, string name, string hp)
        {
            JObject jobj = REQUEST("/api/searchaccount", false, "m_email", email, "m_name", name, "m_hp", hp);
            return jobj == null ? "" : (string)jobj["m_id"];
        }

        /// <summary>
        /// Has a new password mailed; "" once it was sent, else the reason it was not.
        /// </summary>
        public static string mobilememberPW(string email, string id, string hp)
        {
            JObject jobj = REQUEST("/api/searchpw", false, "m_email", email, "m_id", id, "m_hp", hp);
            return jobj == null ? "FAIL" : "";
        }

        /// <summary>
        /// The release history, newest first.
        /// </summary>
        public static ObservableCollection<UpdateContent> GET_UpdateList()
        {
            JObject jobj = REQUEST("/api/updatelist", false);
            return jobj == null ? new ObservableCollection<UpdateContent>() : jobj["data"].ToObject<ObservableCollection<UpdateContent>>();
        }

        /// <summary>
        /// Downloads the newest installer into install\, starts it and ends the program, whose
        /// files the installer replaces.
        /// </summary>
        public static void Update(bool showMessage)
        {
            try
            {
                JObject jobj = REQUEST("/api/updatelist", !showMessage);
                if (jobj == null)
                    return;
                string file = (string)jobj["data"][0]["di_file"];
                string path = Path.Combine(StartupPath, "install", Path.GetFileName(file));
                using (WebClient wc = new WebClient())
                    wc.DownloadFile(METHOD + HOST + file, path);
                Process.Start(path);
                EXIT_Program();
            }
            catch (Exception ex)
            {
                if (showMessage)
                    ShowMessageBox("CylaNor", "업데이트 파일을 받지 못했습니다. 잠시후 다시 시도해주세요.", ex.ToString());
                else
                    SaveExceptionMessage(ex.ToString());
            }
        }

        /// <summary>
        /// Ends the program on the UI thread. Kept apart from Update, so that Update needs no WPF
        /// until the installer is started.
        /// </summary>
        private static void EXIT_Program()
        {
            Application.Current.Dispatcher.Invoke(() => Application.Current.Shutdown());
        }

        /// <summary>
        /// Disconnects, forgets the kept password, closes the sub window and shows the login
        /// panel again. A message, where given, is shown after.
        /// </summary>
        public static void LogoutProcess(string message = null)
        {
            try
            {
                if (Connect_Server != null)
                    DisConnectVPN(Connect_Server, "CylaNor");
                EnvironmentInfo.LoginPW = "";
                LoginToken = "";
                Application.Current.Dispatcher.Invoke(() => MainWindow._MainWindow.SHOW_Login());
            }
            catch (Exception ex)
            {
                SaveExceptionMessage(ex.ToString());
            }
            if (message != null)
                ShowMessageBox("CylaNor", message);
        }
        #endregion

        #region VPN.

        /// <summary>
        /// Connects a server of the mode. With no server, or the connected one (the reconnect
        /// button), the first usable smart server of the mode other than the connected one is
        /// taken. disconnectFirst hangs up the connected server before; retryStealth lets
        /// AutoStealth try STEALTH once after a failure; addRecent puts the server on the recent
        /// list; showMessage tells the user of a failure, which is always logged.
        /// </summary>
        public static void ConnectVPN(string mode, Server server, bool disconnectFirst = true, bool retryStealth = true, bool addRecent = true, bool showMessage = true)
        {
            Server connected = Connect_Server;
            if (server == null || server == connected)
                server = new[] { "smartdata", "recomdata" }.Where(DIC_Servers.ContainsKey).SelectMany(x => DIC_Servers[x])
                    .FirstOrDefault(x => x.s_server_type == mode && x.s_state != "N" && (connected == null || x.s_idx != connected.s_idx));
            if (server == null)
            {
                if (showMessage)
                    ShowMessageBox("CylaNor", "접속 가능한 서버가 없습니다.");
                return;
            }
            if (disconnectFirst && connected != null)
                DisConnectVPN(connected, "CylaNor");

            bool connectedOK = false;
            try
            {
                if (server.s_server_type != EnvironmentInfo.ConnectMode)
                    CHECK_ModeBox(server.s_server_type);

                ConnectingStatus = "CONNECT";
                Connect_Server = server;
                switch (server.s_server_type)
                {
                    case "IKEV": connectedOK = Connect_IKEV(server); break;
                    case "STEALTH": connectedOK = Connect_STEALTH(server); break;
                    case "WG": connectedOK = Connect_WG(server); break;
                    case "SSR": connectedOK = Connect_SSR(server); break;
                }
            }
            catch (ThreadAbortException)
            {
                DisConnectVPN(server, "CylaNor");
                throw;
            }
            catch (Exception ex)
            {
                SaveExceptionMessage(ex.ToString());
            }

            if (!connectedOK)
            {
                DisConnectVPN(server, "CylaNor");
                if (retryStealth && EnvironmentInfo.AutoStealth && server.s_server_type != "STEALTH")
                    ConnectVPN("STEALTH", null, false, false, addRecent, showMessage);
                else if (showMessage)
                    ShowMessageBox("CylaNor", "VPN 연결에 실패하였습니다. 다른 서버로 다시 시도해주세요.");
                else
                    SaveExceptionMessage("VPN connect failed: " + server.s_server_name);
                return;
            }

            UCTL_MainView.ConnectTime = DateTime.Now;
            if (addRecent && DIC_Servers.ContainsKey("lastcondata") && !DIC_Servers["lastcondata"].Any(x => x.s_idx == server.s_idx))
                DIC_Servers["lastcondata"].Insert(0, server);
        }

        /// <summary>
        /// Ticks the main view's box of the mode, which makes it the ConnectMode.
        /// </summary>
        private static void CHECK_ModeBox(string mode)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CheckBox chk = mode == "IKEV" ? UCTL_MainView._chk_IKEV : mode == "STEALTH" ? UCTL_MainView._chk_Stealth : mode == "SSR" ? UCTL_MainView._chk_SSR : UCTL_MainView._chk_WG;
                chk.IsChecked = true;
            });
        }

        /// <summary>
        /// IKEv2 through the RAS phonebook entry "CylaNor", signed in with the member's account.
        /// </summary>
        private static bool Connect_IKEV(Server server)
        {
            string phoneBook = RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.User);
            using (RasPhoneBook book = new RasPhoneBook())
            {
                book.Open(phoneBook);
                if (book.Entries.Contains("CylaNor"))
                    book.Entries.Remove("CylaNor");
                book.Entries.Add(RasEntry.CreateVpnEntry("CylaNor", server.s_server_domain, RasVpnStrategy.IkeV2Only, RasDevice.GetDeviceByName("(IKEv2)", RasDeviceType.Vpn)));
            }
            using (RasDialer dialer = new RasDialer())
            {
                dialer.EntryName = "CylaNor";
                dialer.PhoneBookPath = phoneBook;
                dialer.Credentials = new NetworkCredential(MyInfo.m_id, MyInfo.m_pw);
                dialer.Dial();
            }
            return VPNstatus();
        }

        /// <summary>
        /// OpenVPN over the TAP adapter, with the server's config written into temp\. It is up
        /// once its output says so; a fatal line or its end means failure.
        /// </summary>
        private static bool Connect_STEALTH(Server server)
        {
            string dir = Path.Combine(StartupPath, Environment.Is64BitOperatingSystem ? "ovpn64" : "ovpn32");
            string config = Path.Combine(StartupPath, "temp", "CylaNor.ovpn");
            File.WriteAllText(config, server.s_vpn_config);

            OpenVPNProcess = Process.Start(new ProcessStartInfo(Path.Combine(dir, "openvpn.exe"), "--config \"" + config + "\"")
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true
            });
            string line;
            while ((line = OpenVPNProcess.StandardOutput.ReadLine()) != null)
            {
                if (line.Contains("Initialization Sequence Completed"))
                {
                    Input_Traffic();
                    // OpenVPN keeps logging; its output is read and dropped so that its writes never block.
                    StreamReader output = OpenVPNProcess.StandardOutput;
                    new Thread(() => { while (output.ReadLine() != null) { } }) { IsBackground = true }.Start();
                    return true;
                }
                if (line.Contains("AUTH_FAILED") || line.Contains("Exiting due to fatal error"))
                    break;
            }
            return false;
        }

        /// <summary>
        /// The WireGuard tunnel service named CylaNor, from the config written beside wireguard.exe.
        /// </summary>
        private static bool Connect_WG(Server server)
        {
            string dir = Path.Combine(StartupPath, "temp", Environment.Is64BitOperatingSystem ? "wg64" : "wg32");
            string config = Path.Combine(dir, "CylaNor.conf");
            File.WriteAllText(config, server.s_vpn_config);
            RUN_WireGuard("/installtunnelservice \"" + config + "\"");

            for (int i = 0; i < 20 && !VPNstatus(); i++)
                Thread.Sleep(500);
            return VPNstatus();
        }

        private static void RUN_WireGuard(string arguments)
        {
            string exe = Path.Combine(StartupPath, "temp", Environment.Is64BitOperatingSystem ? "wg64" : "wg32", "wireguard.exe");
            if (!File.Exists(exe))
                return;
            Process process = Process.Start(new ProcessStartInfo(exe, arguments) { UseShellExecute = false, CreateNoWindow = true });
            process.WaitForExit();
        }

        /// <summary>
        /// ShadowsocksR with the port, password, method, protocol and obfs the server's config holds.
        /// </summary>
        private static bool Connect_SSR(Server server)
        {
            JObject config = JObject.Parse(server.s_vpn_config);
            SSRController = new ShadowsocksController();
            SSRController.Start(server.s_server_domain, (int)config["port"], (string)config["password"], (string)config["method"], (string)config["protocol"], (string)config["obfs"]);
            return VPNstatus();
        }

        /// <summary>
        /// Hangs up the server's mode, or every mode when no server is given.
        /// </summary>
        public static void DisConnectVPN(Server server, string entryName)
        {
            string type = server == null ? null : server.s_server_type;
            try
            {
                ConnectingStatus = "DISCONNECT";
                if (type == null || type == "IKEV")
                {
                    foreach (RasConnection connection in RasConnection.GetActiveConnections())
                        if (connection.EntryName == entryName)
                            connection.HangUp();
                }
                if (type == null || type == "WG")
                    RUN_WireGuard("/uninstalltunnelservice " + entryName);
                if (type == null || type == "STEALTH" || type == "SSR")
                    doKillProcess();
            }
            catch (Exception ex)
            {
                SaveExceptionMessage(ex.ToString());
            }
            Connect_Server = null;
        }

        /// <summary>
        /// Whether the connected server's mode, or else the chosen mode, is up.
        /// </summary>
        public static bool VPNstatus()
        {
            try
            {
                Server server = Connect_Server;
                switch (server != null ? server.s_server_type : EnvironmentInfo.ConnectMode)
                {
                    case "IKEV":
                        return RasConnection.GetActiveConnections().Any(x => x.EntryName == "CylaNor");
                    case "STEALTH":
                        return OpenVPNProcess != null && !OpenVPNProcess.HasExited;
                    case "WG":
                        return NetworkInterface.GetAllNetworkInterfaces().Any(x => x.Name == "CylaNor" && x.OperationalStatus == OperationalStatus.Up);
                    case "SSR":
                        return SSRController != null && SSRController.CurrentServer != null;
                }
            }
            catch (Exception ex)
            {
                SaveExceptionMessage(ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Ends the helper processes this program started: OpenVPN and the ShadowsocksR engine.
        /// </summary>
        public static void doKillProcess()
        {
            try
            {
                if (OpenVPNProcess != null && !OpenVPNProcess.HasExited)
                    OpenVPNProcess.Kill();
                OpenVPNProcess = null;
                if (SSRController != null)
                    SSRController.Stop();
            }
            catch (Exception ex)
            {
                SaveExceptionMessage(ex.ToString());
            }
        }

        /// <summary>
        /// Takes the TAP adapter's present counters as the baseline of STEALTH's usage.
        /// </summary>
        public static void Input_Traffic()
        {
            try
            {
                NetworkInterface tap = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(x => x.Description.Contains("TAP-Windows Adapter"));
                InitStealthTraffic = tap == null ? 0 : tap.GetIPv4Statistics().BytesSent + tap.GetIPv4Statistics().BytesReceived;
            }
            catch (Exception ex)
            {
                SaveExceptionMessage(ex.ToString());
            }
        }
        #endregion
    }
}
