using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace CylaNor.Model
{
    /// <summary>
    /// The user's settings. Every change is written at once to the settings file, and the file is
    /// read back at start. The JSON holds the fields, so reading it runs no setter.
    /// </summary>
    [JsonObject(MemberSerialization.Fields)]
    public class EnvironmentInfo : INotifyPropertyChanged
    {
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        [NonSerialized] private string _FilePath;
        private string _ConnectMode = "IKEV";
        private bool _IsUsingIKEV = true;
        private bool _IsUsingSTEALTH;
        private bool _IsUsingSSR;
        private bool _IsUsingWG;
        private bool _AutoStart;
        private bool _AutoLogin;
        private bool _Auto3DayAlarm = true;
        private bool _AutoStealth;
        private string _ReadAlarmDate = "2000-01-01 00:00:00";
        private string _LoginID = "";
        private string _LoginPW = "";

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public static EnvironmentInfo Load(string filePath)
        {
            EnvironmentInfo info = null;
            try
            {
                if (File.Exists(filePath))
                    info = JsonConvert.DeserializeObject<EnvironmentInfo>(File.ReadAllText(filePath));
            }
            catch (Exception ex)
            {
                Module_Main.SaveExceptionMessage(ex.ToString());
            }
            info = info ?? new EnvironmentInfo();
            info._FilePath = filePath;
            return info;
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string property = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
            try
            {
                File.WriteAllText(_FilePath, JsonConvert.SerializeObject(this, Formatting.Indented));
            }
            catch (Exception ex)
            {
                Module_Main.SaveExceptionMessage(ex.ToString());
            }
        }

        public string ConnectMode { get { return _ConnectMode; } set { Set(ref _ConnectMode, value); } }
        public bool IsUsingIKEV { get { return _IsUsingIKEV; } set { Set(ref _IsUsingIKEV, value); } }
        public bool IsUsingSTEALTH { get { return _IsUsingSTEALTH; } set { Set(ref _IsUsingSTEALTH, value); } }
        public bool IsUsingSSR { get { return _IsUsingSSR; } set { Set(ref _IsUsingSSR, value); } }
        public bool IsUsingWG { get { return _IsUsingWG; } set { Set(ref _IsUsingWG, value); } }
        public bool AutoLogin { get { return _AutoLogin; } set { Set(ref _AutoLogin, value); } }
        public bool Auto3DayAlarm { get { return _Auto3DayAlarm; } set { Set(ref _Auto3DayAlarm, value); } }
        public bool AutoStealth { get { return _AutoStealth; } set { Set(ref _AutoStealth, value); } }
        public string ReadAlarmDate { get { return _ReadAlarmDate; } set { Set(ref _ReadAlarmDate, value); } }

        /// <summary>
        /// The id and password of the last login, for auto login. Logout clears the password.
        /// </summary>
        public string LoginID { get { return _LoginID; } set { Set(ref _LoginID, value); } }
        public string LoginPW { get { return _LoginPW; } set { Set(ref _LoginPW, value); } }

        /// <summary>
        /// Adds or removes the current user's Run value, which starts the exe with "/autostart".
        /// </summary>
        public bool AutoStart
        {
            get { return _AutoStart; }
            set
            {
                try
                {
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
                    {
                        if (value)
                            key.SetValue("CylaNor", "\"" + typeof(EnvironmentInfo).Assembly.Location + "\" /autostart");
                        else
                            key.DeleteValue("CylaNor", false);
                    }
                }
                catch (Exception ex)
                {
                    Module_Main.SaveExceptionMessage(ex.ToString());
                }
                Set(ref _AutoStart, value);
            }
        }
    }
}
