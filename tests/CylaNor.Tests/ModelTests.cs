using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using CylaNor.Model;
using Microsoft.Win32;
using Newtonsoft.Json;
using Xunit;

namespace CylaNor.Tests
{
    public class ModelTests
    {
        [Fact]
        public void Settings_RoundTripEveryProperty_AndAutoStartWritesTheRunValue()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            EnvironmentInfo info = EnvironmentInfo.Load(path);
            Assert.Equal("IKEV", info.ConnectMode);
            Assert.True(info.IsUsingIKEV);

            info.ConnectMode = "WG";
            info.IsUsingIKEV = false;
            info.IsUsingSTEALTH = true;
            info.IsUsingSSR = true;
            info.IsUsingWG = true;
            info.AutoLogin = true;
            info.Auto3DayAlarm = false;
            info.AutoStealth = true;
            info.ReadAlarmDate = "2026-12-01 10:00:00";
            info.LoginID = "cylanor01";
            info.LoginPW = "pass1234";
            info.AutoStart = true;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
                Assert.EndsWith("\" /autostart", (string)key.GetValue("CylaNor"));

            EnvironmentInfo loaded = EnvironmentInfo.Load(path);
            Assert.Equal(JsonConvert.SerializeObject(info), JsonConvert.SerializeObject(loaded));
            Assert.Equal("WG", loaded.ConnectMode);
            Assert.True(loaded.AutoStart);

            loaded.AutoStart = false;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
                Assert.Null(key.GetValue("CylaNor"));
            Assert.False(EnvironmentInfo.Load(path).AutoStart);
            File.Delete(path);
        }

        [Fact]
        public void Server_SpeedIndexStatusAndPingOrder()
        {
            var servers = JsonConvert.DeserializeObject<ObservableCollection<Server>>(
                "[{s_idx:'1',con_cnt:'1',s_connect_limit:'3'},{s_idx:'2',con_cnt:'80',s_connect_limit:'100'},{s_idx:'3',con_cnt:'0',s_connect_limit:'100'}]");
            Assert.Equal(new[] { "66", "20", "100" }, servers.Select(x => x.SpeedIndex));
            Assert.Equal(new[] { "보통", "혼잡", "원활" }, servers.Select(x => x.ServerStatus));

            servers[0].DelaySpeed = " - ";
            servers[1].DelaySpeed = "45";
            servers[2].DelaySpeed = "12";
            Assert.Equal(new[] { "3", "2", "1" }, servers.OrderBy(x => x.PingSpeed).Select(x => x.s_idx));
        }
    }
}
