// Stand-in for the ShadowsocksR client engine, which no package registry serves. It holds only
// the members CylaNor's Module_Main and UCTL_MainView use: start and stop, the server it runs,
// and the per-server transfer table. It opens no proxy, so its byte counts stay at zero.
using System.Collections.Generic;
using Shadowsocks.Model;

namespace Shadowsocks.Model
{
    public class ServerTrans
    {
        public long totalUploadBytes;
        public long totalDownloadBytes;
    }

    public class ServerTransferTotal
    {
        public Dictionary<string, object> servers = new Dictionary<string, object>();
    }
}

namespace Shadowsocks.Controller
{
    public class ShadowsocksController
    {
        public ServerTransferTotal _transfer = new ServerTransferTotal();

        /// <summary>The server this controller runs, or null while stopped.</summary>
        public string CurrentServer { get; private set; }

        public void Start(string server, int port, string password, string method, string protocol, string obfs)
        {
            CurrentServer = server;
            if (!_transfer.servers.ContainsKey(server))
                _transfer.servers[server] = new ServerTrans();
        }

        public void Stop()
        {
            CurrentServer = null;
        }
    }
}
