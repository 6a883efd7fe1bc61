using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using ExitGames.Client.Photon;
using GameServerStandIn;
using Host;
using Module_Lib;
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

        // http: another web address for the server list (default: the stand-in's); prefs: the preferences file (default: a new one).
        public Game(string http = null, string prefs = null) {
            if (server == null) {
                server = new GameServer(Path.Combine(AppContext.BaseDirectory, "seed.json"), Path.Combine(AppContext.BaseDirectory, "www"));
                server.Start();
            }
            Scenes.httpAddress = http ?? "127.0.0.1:" + server.HttpPort;
            Scenes.Setup(prefs ?? NewPrefs());
            Host.Program.prompts.Clear();
            UserDataMgr.data = null; // a new start reads the preferences file again
            Scenes.Build("Main");
        }

        public void Dispose() {
            PhotonEngine.Instance.Disconnect(true);
            GameMgr.Instance.ClearGameData();
            PlayerLoop.Reset();
        }

        // A player's typed command, as the host reads it.
        public void Do(string command) { Host.Program.Run(command); }

        // Runs frames until the condition holds, a real millisecond a frame for the network: for this much simulated time,
        // or without it for 20 simulated seconds and at least 10 real ones, as a busy machine answers slower.
        public bool Until(Func<bool> done, float seconds = 0) {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            for (float t = 0; seconds > 0 ? t < seconds : t < 20 || clock.ElapsedMilliseconds < 10000; t += PlayerLoop.step) {
                if (done()) return true;
                Host.Program.Frame();
                System.Threading.Thread.Sleep(1);
            }
            return done();
        }

        public string Screen { get { return string.Join("\n", Host.Program.ScreenLines()); } }
        public bool Shows(string text) { return Host.Program.ScreenLines().Any(l => l.Contains(text)); }
        public bool Prompted(string text) { return Host.Program.prompts.Any(p => p.Contains(text)); }

        public static string NewPrefs() { return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json"); }
        public static string NewName() { return "t" + DateTime.Now.ToString("HHmmss") + accounts++; }

        public void Boot() {
            Assert.True(Until(() => UIMgr.Instance.titlePanel.operationFrame.gameObject.activeSelf), "boot: " + Screen);
        }

        public void Connect() {
            Boot();
            Do("click Canvas/titlePanel/operationFrame OnIntoButton");
            Assert.True(Until(() => UIMgr.Instance.loginPanel.gameObject.activeSelf), "connect: " + Screen);
        }

        public void Login(string username, string password) {
            Do("type Canvas/loginPanel/input_Login_Username " + username);
            Do("type Canvas/loginPanel/input_Login_Password " + password);
            Do("click Canvas/loginPanel OnLoginButton");
        }

        // A new account, registered and given a character through the panels, on the main screen; returns its user name.
        public string EnterGame() {
            string username = NewName();
            Connect();
            Do("click Canvas/loginPanel OnRegisterButton");
            Do("type Canvas/loginPanel/input_Register_Username " + username);
            Do("type Canvas/loginPanel/input_Register_Password pass1234");
            Do("type Canvas/loginPanel/input_Register_ConfirmPassword pass1234");
            Do("click Canvas/loginPanel OnConfirmRegisterButton");
            Assert.True(Until(() => Prompted("注册成功")));
            Login(username, "pass1234");
            Assert.True(Until(() => UIMgr.Instance.createPlayerPanel.gameObject.activeSelf));
            Do("click Canvas/createPlayerPanel/playerSlotList0 OnToggle true");
            Do("click Canvas/createPlayerPanel OnSelectButton");
            Do("type Canvas/modal_Input/input p" + accounts++);
            Do("click Canvas/modal_Input OnConfirmButton");
            Assert.True(Until(() => UIMgr.Instance.gameMainPanel.gameObject.activeSelf), "enter: " + Screen);
            return username;
        }
    }

    // Another player at the server level: a plain wire client with its own account and character.
    public class Other : IDisposable {
        readonly TcpClient client;
        readonly NetworkStream stream;
        public readonly string Name = Game.NewName();
        public readonly Account Account;
        public long Id { get { return Account.Player.Id; } }

        public Other(Game g) {
            client = new TcpClient("127.0.0.1", g.Server.TcpPort);
            stream = client.GetStream();
            Ask(Command.Register, (ParameterCode.Username, Name, true), (ParameterCode.Password, "pass1234", true));
            Ask(Command.Login, (ParameterCode.Username, Name, true), (ParameterCode.Password, "pass1234", true));
            Ask(Command.CreatePlayer, (ParameterCode.Name, Name, false), (ParameterCode.Index, 1, false));
            Account = g.Server.Accounts[Name];
        }

        public ReturnCode Ask(Command command, params (ParameterCode, object, bool)[] parameters) {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            CmdTools.AddCommand(data, command);
            foreach ((ParameterCode key, object value, bool json) in parameters) CmdTools.AddParameters(data, key, value, json);
            Wire.WriteRequest(stream, 0, data);
            while (true) if (Wire.Read(stream) is OperationResponse r) return (ReturnCode)r.ReturnCode;
        }

        public ReturnCode Ask(Command command, long id) { return Ask(command, (ParameterCode.ID, id, false)); }
        public ReturnCode Say(Account to, string text) { return Ask(Command.Friends_Chat, (ParameterCode.ID, to.Player.Id, false), (ParameterCode.Text, text, false)); }

        public void Dispose() { client.Close(); }
    }
}
