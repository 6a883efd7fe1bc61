// Stand-in for the game server: the console start; args [tcpPort] [httpPort] [seed.json] [www folder].
using System;
using System.IO;
using System.Threading;

namespace GameServerStandIn {
    public static class Program {
        public static void Main(string[] args) {
            string dir = AppContext.BaseDirectory;
            GameServer server = new GameServer(args.Length > 2 ? args[2] : Path.Combine(dir, "seed.json"), args.Length > 3 ? args[3] : Path.Combine(dir, "www"));
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 5055, args.Length > 1 ? int.Parse(args[1]) : 8080);
            Console.WriteLine("Game server stand-in: TCP 127.0.0.1:" + server.TcpPort + ", HTTP http://127.0.0.1:" + server.HttpPort);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
