// Stand-in for the vendor's web API: see ApiServer.cs. Usage: CylaNorServer.exe [port]
using System;
using System.IO;
using System.Threading;

namespace CylaNorServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            ApiServer server = new ApiServer(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"));
            server.Start();
            Console.WriteLine("CylaNor API stand-in on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
