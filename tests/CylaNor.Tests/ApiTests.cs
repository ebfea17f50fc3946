using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CylaNor;
using CylaNor.Model;
using CylaNorServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CylaNor.Tests
{
    /// <summary>
    /// Each test starts the API replacement afresh on a free loopback port and points
    /// Module_Main at it.
    /// </summary>
    public class ApiTests : IDisposable
    {
        private readonly ApiServer server;
        private readonly StringWriter console = new StringWriter();
        private readonly TextWriter stdout = Console.Out;

        public ApiTests()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            server = new ApiServer(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"));
            server.Start();
            Module_Main.METHOD = "http://";
            Module_Main.HOST = "127.0.0.1:" + port;
            Console.SetOut(console);
        }

        public void Dispose()
        {
            Console.SetOut(stdout);
            server.Stop();
        }

        /// <summary>
        /// The last code or password the replacement "mailed", from its console.
        /// </summary>
        private string Mailed()
        {
            return console.ToString().Trim().Split('\n').Last().Split(' ').Last().Trim();
        }

        [Fact]
        public void Login_FillsMyInfoAndLinks_AndWrongPasswordIsRefused()
        {
            Assert.False(Module_Main.GET_Login("cylanor01", "wrong"));
            Assert.False(Module_Main.GET_Login("nobody", "pass1234"));

            Assert.True(Module_Main.GET_Login("cylanor01", "pass1234"));
            Assert.Equal("1", Module_Main.MyInfo.m_idx);
            Assert.Equal("홍길동", Module_Main.MyInfo.m_name);
            Assert.Equal("pass1234", Module_Main.MyInfo.m_pw);
            Assert.Equal("https://www.example.com/kakao", Module_Main.KaKaoLink);
            Assert.StartsWith("http://" + Module_Main.HOST, Module_Main.Banner_ImageLocation);
            Assert.Equal("cylanor01", Module_Main.EnvironmentInfo.LoginID);
            Assert.Equal("pass1234", Module_Main.EnvironmentInfo.LoginPW);
        }

        [Fact]
        public void UnreachableApi_GivesTheFailureValuesTheViewsCheck()
        {
            server.Stop();
            Assert.False(Module_Main.GET_Login("cylanor01", "pass1234"));
            Assert.Null(Module_Main.GET_ServerList("", "", true));
            Assert.Empty(Module_Main.GET_BoardList("1", ""));
            Assert.Equal("", Module_Main.INPUT_Question("4", "제목", "내용"));
            Assert.False(Module_Main.GET_LogoutStatus());
        }

        [Fact]
        public void SecondLogin_EndsTheFirst()
        {
            Module_Main.GET_Login("cylanor01", "pass1234");
            Assert.False(Module_Main.GET_LogoutStatus());

            // Another copy of the program logs in to the same account.
            using (WebClient other = new WebClient())
                other.UploadValues("http://" + Module_Main.HOST + "/api/login", new System.Collections.Specialized.NameValueCollection { { "m_id", "cylanor01" }, { "m_pw", "pass1234" } });

            Assert.True(Module_Main.GET_LogoutStatus());
            Assert.Null(Module_Main.GET_MYInformation(true));
        }

        [Fact]
        public void ServerList_HasThreeLists_AndAFavouriteSurvivesAReload()
        {
            File.Delete(Path.Combine(Module_Main.StartupPath, "Favorite.json"));
            Assert.Null(Module_Main.GET_ServerList("", "", true));

            Module_Main.GET_Login("cylanor01", "pass1234");
            var lists = Module_Main.GET_ServerList("", "", true);
            Assert.Equal(new[] { "2", "3" }, lists["lastcondata"].Select(x => x.s_idx));
            Assert.All(lists["smartdata"], x => Assert.Contains(x.s_server_type, new[] { "IKEV", "STEALTH", "WG", "SSR" }));
            Assert.Equal(13, lists["recomdata"].Count);
            Assert.Equal(13, Module_Main.Get_ALLServerList().Count);
            Assert.Equal("88", lists["smartdata"].First(x => x.s_idx == "1").SpeedIndex);
            Assert.NotEqual("", Module_Main.Refresh_ServerListTime);

            Server kr2 = lists["recomdata"].First(x => x.s_idx == "2");
            Assert.Equal("Y", Module_Main.INPUT_FavoriteServer(kr2));
            Assert.Equal("Y", lists["lastcondata"].First(x => x.s_idx == "2").favoriteYN);
            Module_Main.SaveServerList();

            lists = Module_Main.GET_ServerList("KR", "STEALTH", true);
            Assert.Equal("Y", lists["recomdata"].Single().favoriteYN);
            Assert.Equal("N", Module_Main.INPUT_FavoriteServer(lists["recomdata"].Single()));
        }

        [Fact]
        public void Alarms_AreListedWithTheirDates()
        {
            Module_Main.GET_Login("cylanor01", "pass1234");
            var alarms = Module_Main.GET_AlamList(true);
            Assert.Equal(2, alarms.Count);
            Assert.Equal("2026-12-01 09:00:00", alarms[0].b_regdate);
            Assert.False(string.IsNullOrEmpty(alarms[0].b_contents));
        }

        [Fact]
        public void MyInformation_AndPaymentList()
        {
            Module_Main.GET_Login("cylanor01", "pass1234");
            var info = Module_Main.GET_MYInformation();
            Assert.Equal("user01@example.com", (string)info["m_email"]);
            Assert.Equal("3개월 이용권", (string)info["last_payment_info"][0]["pc_name"]);

            var payments = Module_Main.GET_MYPaymentList();
            Assert.Equal("ACCOUNT", (string)payments.Single()["p_store_type"]);
            Assert.Equal("160", (string)payments.Single()["pc_price_cn"]);

            // A member who never paid has no plan to show.
            Module_Main.GET_Login("cylanor02", "pass5678");
            Assert.Null(Module_Main.GET_MYInformation()["last_payment_info"]);
        }

        [Fact]
        public void ProfileUpdate_IsShownAfterwards()
        {
            Module_Main.GET_Login("cylanor01", "pass1234");
            Assert.False(Module_Main.GET_UpdateInformation("", "new@example.com"));
            Assert.True(Module_Main.GET_UpdateInformation("01099998888", "new@example.com"));
            var info = Module_Main.GET_MYInformation();
            Assert.Equal("01099998888", (string)info["m_hp"]);
            Assert.Equal("new@example.com", (string)info["m_email"]);
        }

        [Fact]
        public void PasswordChange_TheOldOneThenFails()
        {
            Module_Main.GET_Login("cylanor01", "pass1234");
            Assert.False(Module_Main.setPassEdit("newpass1", "other"));
            Assert.True(Module_Main.setPassEdit("newpass1", "newpass1"));
            Assert.Equal("newpass1", Module_Main.MyInfo.m_pw);
            Assert.Equal("newpass1", Module_Main.EnvironmentInfo.LoginPW);

            Assert.False(Module_Main.GET_Login("cylanor01", "pass1234"));
            Assert.True(Module_Main.GET_Login("cylanor01", "newpass1"));
        }

        [Fact]
        public void Boards_FaqFilter_OwnQuestions_AndAPostIsListed()
        {
            Module_Main.GET_Login("cylanor01", "pass1234");
            Assert.Equal(2, Module_Main.GET_BoardList("1", "").Count);
            Assert.Equal(3, Module_Main.GET_BoardList("2", "").Count);
            Assert.Equal("PC", Module_Main.GET_BoardList("2", "PC").Single().b_cate);
            Assert.Equal("AOS", Module_Main.GET_BoardList("2", "AOS").Single().b_cate);
            Assert.Equal("확인 후 연장해드렸습니다.", Module_Main.GET_BoardList("4", "").Single().b_reply);

            string idx = Module_Main.INPUT_Question("4", "속도 문의", "저녁에 느려요.");
            Assert.NotEqual("", idx);
            Assert.Equal("속도 문의", Module_Main.GET_BoardList("4", "").First(x => x.b_idx == idx).b_title);
            Assert.NotEqual("", Module_Main.INPUT_Question("14", "후기", "좋아요"));
            Assert.Equal(2, Module_Main.GET_BoardList("14", "").Count);
            Assert.Equal("", Module_Main.INPUT_Question("1", "공지", "회원은 공지를 쓸 수 없습니다."));
        }

        [Fact]
        public void Products_AndADepositRequestStaysPending()
        {
            Module_Main.GET_Login("cylanor02", "pass5678");
            var products = Module_Main.GET_ChargeList();
            Assert.Equal(3, products.Count);
            Assert.Equal("예시은행", (string)Module_Main.GET_MoneyInfo()["diposit_bank"]);

            Assert.NotNull(Module_Main.INPUT_PaymentRegi(products[0], "ACCOUNT", "김철수"));
            Assert.Null(Module_Main.INPUT_PaymentRegi(products[0], "FREE", "김철수"));

            var payment = Module_Main.GET_MYPaymentList().Single();
            Assert.Equal("대기", (string)payment["p_state"]);
            Assert.Equal("1개월 이용권", (string)payment["pc_name"]);
            Assert.Equal("0000-00-00 00:00:00", (string)Module_Main.GET_MYInformation()["m_expire_datetime"]);
        }

        [Fact]
        public void Registration_NeedsTheMailedCode_AndATakenIdIsRefused()
        {
            Assert.Equal("이용약관 본문입니다.", (string)Module_Main.GET_Reg()["di_terms"]);
            Assert.False(Module_Main.SET_REGI("newuser1", "secret1", "이순신", "new1@example.com", "01011112222", "05000100", "", "", "01001000", "", "", ""));

            Assert.True(Module_Main.mobilememberEMAILConfirm("new1@example.com"));
            Assert.False(Module_Main.setmobileOTPMemberCheck("new1@example.com", "000000x"));
            Assert.True(Module_Main.setmobileOTPMemberCheck("new1@example.com", Mailed()));
            Assert.False(Module_Main.SET_REGI("cylanor01", "secret1", "이순신", "new1@example.com", "01011112222", "05000100", "", "", "01001000", "", "", ""));
            Assert.True(Module_Main.SET_REGI("newuser1", "secret1", "이순신", "new1@example.com", "01011112222", "05000100", "", "", "01001000", "", "", ""));

            Assert.True(Module_Main.GET_Login("newuser1", "secret1"));
        }

        [Fact]
        public void FindId_AndResetPassword()
        {
            Assert.Equal("cylanor02", Module_Main.GET_SearchAccount("user02@example.com", "", ""));
            Assert.Equal("", Module_Main.GET_SearchAccount("nobody@example.com", "", ""));

            Assert.NotEqual("", Module_Main.mobilememberPW("user02@example.com", "cylanor02", "wrong"));
            Assert.Equal("", Module_Main.mobilememberPW("user02@example.com", "cylanor02", "01087654321"));
            Assert.False(Module_Main.GET_Login("cylanor02", "pass5678"));
            Assert.True(Module_Main.GET_Login("cylanor02", Mailed()));
        }

        [Fact]
        public void UpdateList_NewestFirst_IsNewerThanThisProgram()
        {
            var updates = Module_Main.GET_UpdateList();
            Assert.Equal("ver. 1.0.1", updates[0].di_app_ver);
            Assert.Equal("ver. " + Module_Main.ProductVersion, updates[1].di_app_ver);
        }

        [Fact]
        public void Update_FetchesTheNewestInstallerIntoInstall()
        {
            // Program.Main makes the install folder at start.
            string path = Path.Combine(Module_Main.StartupPath, "install", "CylaNorSetup.msi");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Delete(path);

            Module_Main.Update(false);
            Assert.Equal(File.ReadAllBytes(Path.Combine(Module_Main.StartupPath, "CylaNorSetup.msi")), File.ReadAllBytes(path));
        }
    }
}
