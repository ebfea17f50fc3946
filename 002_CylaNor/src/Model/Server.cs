using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace CylaNor.Model
{
    /// <summary>
    /// A VPN server as the API lists it. s_vpn_config carries what its mode needs to connect:
    /// the OpenVPN or WireGuard config text, or the ShadowsocksR settings as JSON.
    /// </summary>
    public class Server : INotifyPropertyChanged
    {
        private string _favoriteYN = "N";
        private string _SpeedIndex = "0";
        private string _DelaySpeed = " - ";

        public string s_idx { get; set; }
        public string s_server_name { get; set; }
        public string s_server_type { get; set; }
        public string s_state { get; set; }
        public string s_country_code { get; set; }
        public string s_server_ip { get; set; }
        public string s_server_domain { get; set; }
        public string s_vpn_config { get; set; }
        public string con_cnt { get; set; }
        public string s_connect_limit { get; set; }

        [JsonProperty("s_flag")]
        public string Photos { get; set; }

        public string favoriteYN
        {
            get { return _favoriteYN; }
            set { _favoriteYN = value; OnPropertyChanged(); }
        }

        public string SpeedIndex
        {
            get { return _SpeedIndex; }
            set { _SpeedIndex = value; OnPropertyChanged(); OnPropertyChanged("ServerStatus"); }
        }

        public string DelaySpeed
        {
            get { return _DelaySpeed; }
            set { _DelaySpeed = value; OnPropertyChanged(); OnPropertyChanged("PingSpeed"); }
        }

        /// <summary>
        /// The delay in ms; a server with no measured delay sorts after every measured one.
        /// </summary>
        public int PingSpeed
        {
            get
            {
                int ping;
                return int.TryParse(DelaySpeed, out ping) ? ping : int.MaxValue;
            }
        }

        public string ServerStatus
        {
            get
            {
                int index;
                int.TryParse(SpeedIndex, out index);
                if (index >= 70) return "원활";
                if (index >= 30) return "보통";
                return "혼잡";
            }
        }

        /// <summary>
        /// The share of free connections, 100 − con_cnt / s_connect_limit × 100, cut at the
        /// decimal point as the ping test does.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            string speedIndex = (100 - ((double.Parse(con_cnt) / double.Parse(s_connect_limit)) * 100)).ToString();
            SpeedIndex = speedIndex.Contains(".") ? speedIndex.Split('.')[0] : speedIndex;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string property = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }
}
