// Stand-in for the game server: listeners, sessions, the handler table and the in-memory state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Simple;

namespace GameServerStandIn {
    // One account: its login and what requests put there (null Player = no character yet).
    public partial class Account {
        public string Username, Password;
        public Player Player;
        public PlayerRecord Record;
        public Knapsack_Item Items;
        public Knapsack_Equip Equips;
        public Knapsack_Egg Eggs;
        public List<Simple_Item> ItemList = new List<Simple_Item>();
        public List<Pet> Pets = new List<Pet>();
        public short MaxPetCount;
        public PetBook PetBook;
        public Wish Wish;
        public Vip Vip;
        public DaySign DaySign;
        public ActivityPlayerWholeData Activity;
        public MagicArray MagicArray;
        public Guide Guide;
        public WorldBossPlayerData WorldBoss;
        public FriendsContainer Friends;
        public FamilyPlayerWholeData FamilyData;
    }

    // What no request makes: other players, families, gift codes.
    public partial class Seed {
        public List<Account> Accounts = new List<Account>();
    }

    // A reply in the making: the request's parameters, the reply's parameters and the pushes to send after it.
    public class Session {
        public Account Account;
        public Dictionary<byte, object> Request;
        public Dictionary<byte, object> Reply = new Dictionary<byte, object>();
        public List<(EventCode, Dictionary<byte, object>)> Pushes = new List<(EventCode, Dictionary<byte, object>)>();

        public T Get<T>(ParameterCode code, bool json = false) {
            return CmdTools.GetParameters<T>(Request, code, json);
        }

        public void Put(ParameterCode code, object value, bool json = false) {
            CmdTools.AddParameters(Reply, code, Plain(value, json), json);
        }

        // The wire carries only plain values: a DateTime goes as its text, any other object as JSON, as CmdTools reads them back.
        static object Plain(object value, bool json) {
            if (json || value == null || value is string || value is Enum || value.GetType().IsPrimitive) return value;
            return value is DateTime d ? d.ToString("o") : Tools.ToJson(value);
        }

        // Queues a push; pairs are (ParameterCode, value, json flag).
        public void Push(EventCode code, params (ParameterCode, object, bool)[] parameters) {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            CmdTools.AddEventCode(data, code);
            foreach ((ParameterCode key, object value, bool json) in parameters) CmdTools.AddParameters(data, key, Plain(value, json), json);
            Pushes.Add((code, data));
        }
    }

    public partial class GameServer {
        public string Version = "1.2.9";
        public int TcpPort, HttpPort;
        // Gem purchases are answered as unpaid unless a test sets this.
        public bool GemPurchasePaid;
        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();

        readonly string wwwPath;
        // What no request makes, as the seed file gives it.
        readonly Seed Seed;
        readonly Dictionary<Command, Func<Session, ReturnCode>> handlers = new Dictionary<Command, Func<Session, ReturnCode>>();
        readonly object gate = new object();
        readonly List<TcpClient> clients = new List<TcpClient>();
        TcpListener tcp, http;
        long nextId = 10001;

        public GameServer(string seedPath, string wwwPath) {
            this.wwwPath = wwwPath;
            Seed = Tools.ToObject<Seed>(File.ReadAllText(seedPath));
            foreach (Account a in Seed.Accounts) {
                Accounts[a.Username] = a;
                if (a.Player == null) continue;
                FillDefaults(a);
                nextId = Math.Max(nextId, a.Player.Id + 1);
            }
            AddUserHandlers();
            AddBaseDataHandlers();
            AddPlayerHandlers();
            AddBagHandlers();
            AddPetHandlers();
            AddHouseHandlers();
            AddPveHandlers();
            AddFriendsHandlers();
            AddFamilyHandlers();
            AddBoardHandlers();
        }

        // The streams of the accounts that are online, for pushes to other players.
        readonly Dictionary<Account, NetworkStream> online = new Dictionary<Account, NetworkStream>();

        // Pushes to another player now, if online; pairs are (ParameterCode, value, json flag).
        public void PushTo(Account target, EventCode code, params (ParameterCode, object, bool)[] parameters) {
            Session p = new Session();
            p.Push(code, parameters);
            if (!online.TryGetValue(target, out NetworkStream stream)) return;
            try {
                lock (stream) Wire.WriteEvent(stream, (byte)code, p.Pushes[0].Item2);
            } catch (Exception e) when (e is IOException || e is ObjectDisposedException) {
                return; // the player has just gone
            }
            Console.WriteLine("[" + target.Username + "] <- " + Name(code));
        }

        // A push to the session's player: now (ahead of the reply) or queued after the reply.
        void Push(Session s, bool now, EventCode code, params (ParameterCode, object, bool)[] parameters) {
            if (now) PushTo(s.Account, code, parameters);
            else s.Push(code, parameters);
        }

        // The game's own tables, as the client reads them (Resources/Json beside the program).
        static List<T> Table<T>(string name) {
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Json", name + ".json")).ToObject<List<T>>();
        }

        void On(Command command, Func<Session, ReturnCode> handler) {
            handlers[command] = handler;
        }

        // Starts both listeners on 127.0.0.1 (0 = a free port) and returns the TCP port.
        public int Start(int tcpPort = 0, int httpPort = 0) {
            tcp = new TcpListener(IPAddress.Loopback, tcpPort);
            http = new TcpListener(IPAddress.Loopback, httpPort);
            tcp.Start();
            http.Start();
            TcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
            HttpPort = ((IPEndPoint)http.LocalEndpoint).Port;
            Loop(tcp, Serve);
            Loop(http, ServeHttp);
            return TcpPort;
        }

        public void Stop() {
            tcp.Stop();
            http.Stop();
            lock (clients) foreach (TcpClient c in clients) c.Close();
        }

        static void Loop(TcpListener listener, Action<TcpClient> serve) {
            new Thread(() => {
                try {
                    while (true) {
                        TcpClient c = listener.AcceptTcpClient();
                        new Thread(() => serve(c)) { IsBackground = true }.Start();
                    }
                } catch (Exception) {
                }
            }) { IsBackground = true }.Start();
        }

        // Minimal HTTP/1.0: GET /<app>/<file> answers the file from www; ServerList.txt gets this server's TCP port.
        void ServeHttp(TcpClient c) {
            using (c) {
                NetworkStream s = c.GetStream();
                string head = "";
                byte[] buffer = new byte[4096];
                while (!head.Contains("\r\n\r\n")) {
                    int n = s.Read(buffer, 0, buffer.Length);
                    if (n <= 0) return;
                    head += Encoding.ASCII.GetString(buffer, 0, n);
                }
                string path = Uri.UnescapeDataString(head.Split(' ')[1]);
                string file = Path.Combine(wwwPath, Path.GetFileName(path));
                bool found = File.Exists(file);
                string body = found ? File.ReadAllText(file).Replace("{TCP}", TcpPort.ToString()) : "not found";
                byte[] data = Encoding.UTF8.GetBytes(body);
                string status = found ? "200 OK" : "404 Not Found";
                Console.WriteLine("[http] GET " + path + " -> " + status);
                byte[] header = Encoding.ASCII.GetBytes("HTTP/1.0 " + status + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
                    + data.Length + "\r\nConnection: close\r\n\r\n");
                s.Write(header, 0, header.Length);
                s.Write(data, 0, data.Length);
            }
        }

        // One session a connection: each request is answered under its own Command, then its pushes follow.
        void Serve(TcpClient c) {
            lock (clients) clients.Add(c);
            Account account = null;
            try {
                NetworkStream stream = c.GetStream();
                while (Wire.Read(stream) is OperationRequest request) {
                    Session s = new Session { Account = account, Request = request.Parameters ?? new Dictionary<byte, object>() };
                    Command command = CmdTools.GetCommand(s.Request);
                    ReturnCode code = 0;
                    Func<Session, ReturnCode> handler;
                    lock (gate) {
                        if (handlers.TryGetValue(command, out handler)) code = handler(s);
                    }
                    if (s.Account != account) lock (gate) {
                        if (account != null) online.Remove(account);
                        if (s.Account != null) online[s.Account] = stream;
                    }
                    account = s.Account;
                    Console.WriteLine("[" + (account?.Username ?? "-") + "] " + Name(command) + Describe(s.Request) + " -> " + Name(code)
                        + (handler == null ? " (no handler)" : "") + string.Concat(s.Pushes.Select(p => " +" + Name(p.Item1))));
                    CmdTools.AddCommand(s.Reply, command);
                    lock (stream) {
                        Wire.WriteResponse(stream, request.OperationCode, (short)code, null, s.Reply);
                        foreach ((EventCode e, Dictionary<byte, object> push) in s.Pushes) Wire.WriteEvent(stream, (byte)e, push);
                    }
                }
            } catch (Exception e) {
                if (!(e is IOException || e is ObjectDisposedException || e is SocketException)) Console.WriteLine("[server] " + e);
            }
            lock (gate) if (account != null) {
                online.Remove(account);
                if (account.Player != null) FriendsOffline(account);
            }
            lock (clients) clients.Remove(c);
            c.Close();
        }

        // The first name declared for an enum value (the fullest one; later names are aliases).
        static string Name<E>(E value) where E : Enum {
            return Enum.GetNames(typeof(E)).FirstOrDefault(n => Enum.Parse(typeof(E), n).Equals(value)) ?? value.ToString();
        }

        static string Describe(Dictionary<byte, object> parameters) {
            string text = "";
            foreach (KeyValuePair<byte, object> p in parameters) {
                if (p.Key == (byte)ParameterCode.Command) continue;
                string value = p.Value is Array a ? "[" + a.Length + "]" : Convert.ToString(p.Value);
                if (value.Length > 40) value = value.Substring(0, 40) + "...";
                text += " " + Name((ParameterCode)p.Key) + "=" + value;
            }
            return text;
        }
    }
}
