using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServerStandIn;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
    // The game as a player meets it: the game server stand-in in this process, the host's own scene,
    // and the host's typed commands.
    public class Game : IDisposable {
        static GameServer server;
        static int accounts;
        public GameServer Server { get { return server; } }

        public Game() {
            if (server == null) {
                server = new GameServer(Path.Combine(AppContext.BaseDirectory, "seed.json"), Path.Combine(AppContext.BaseDirectory, "www"));
                server.Start();
            }
            Scenes.httpAddress = "127.0.0.1:" + server.HttpPort;
            Scenes.Setup(Path.GetTempFileName());
            Host.Program.prompts.Clear();
            Scenes.Build("Main");
        }

        public void Dispose() {
            PhotonEngine.Instance.Disconnect(true);
            GameMgr.Instance.ClearGameData();
            PlayerLoop.Reset();
        }

        // A player's typed command, as the host reads it.
        public void Do(string command) { Host.Program.Run(command); }

        // Runs frames until the condition holds (simulated time, a real millisecond a frame for the network).
        public bool Until(Func<bool> done, float seconds = 20) {
            for (float t = 0; t < seconds; t += PlayerLoop.step) {
                if (done()) return true;
                Host.Program.Frame();
                System.Threading.Thread.Sleep(1);
            }
            return done();
        }

        public string Screen { get { return string.Join("\n", Host.Program.ScreenLines()); } }
        public bool Shows(string text) { return Host.Program.ScreenLines().Any(l => l.Contains(text)); }
        public bool Prompted(string text) { return Host.Program.prompts.Any(p => p.Contains(text)); }

        public static string NewName() { return "t" + DateTime.Now.ToString("HHmmss") + accounts++; }
    }
}
