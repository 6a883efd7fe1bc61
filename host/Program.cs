// The start: does Unity's part (scenes, player loop) and reads the player's typed commands, one a line.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Host {
    public static class Program {
        const string Help = "commands: type PATH TEXT | click PATH METHOD [ARG] | toggle PATH on|off | wait SECONDS | screen [PATH] | tree PATH | quit";

        // args: [--http 127.0.0.1:PORT] (a game server stand-in already running; without it one starts here) [--prefs FILE]
        public static void Main(string[] args) {
            string http = Arg(args, "--http"), prefs = Arg(args, "--prefs") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
            if (http == null) {
                string dir = AppContext.BaseDirectory;
                GameServer server = new GameServer(Path.Combine(dir, "seed.json"), Path.Combine(dir, "www"));
                server.Start();
                http = "127.0.0.1:" + server.HttpPort;
                Console.WriteLine("game server stand-in: TCP " + server.TcpPort + ", HTTP " + http);
            }
            Scenes.httpAddress = http;
            Scenes.Setup(prefs);
            // The loop below ends only when input ends, so a quit command ends the process through
            // this handler.
            Application.quitting += () => Environment.Exit(0);
            Console.WriteLine(Help);

            var lines = new BlockingCollection<string>();
            // Console.ReadLine blocks, so input is read on its own thread and frames keep running
            // while nobody types. It is a background thread, so it never keeps the process alive.
            new Thread(() => {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                // Input has ended. Once the queued lines are taken, IsCompleted turns true and the
                // loop stops.
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            Scenes.Build("Open");
            while (!lines.IsCompleted) {
                // Queued lines run back to back with no frame between them, so a command that
                // needs the screen to settle first needs a wait before it.
                if (lines.TryTake(out string line)) {
                    Console.WriteLine("> " + line);
                    Run(line);
                    continue;
                }
                Frame();
                // This sleeps one step of real time, truncated to whole milliseconds: a step of
                // 0.02 s sleeps 20 ms.
                Thread.Sleep((int)(PlayerLoop.step * 1000));
            }
            Application.Quit();
        }

        static string Arg(string[] args, string name) {
            int i = Array.IndexOf(args, name);
            // A flag given last, with no value after it, counts as absent.
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        }

        static readonly HashSet<PromptInfo> shown = new HashSet<PromptInfo>();
        public static readonly List<string> prompts = new List<string>();

        // One frame, then the new prompt messages, which fade before a player could ask for the screen.
        public static void Frame() {
            PlayerLoop.Frame();
            foreach (PromptInfo info in UnityEngine.Object.FindObjectsOfType<PromptInfo>()) {
                // Each prompt is printed only once, however many frames it stays on screen.
                if (!shown.Add(info)) continue;
                prompts.Add(info.text_content.text);
                Console.WriteLine("» " + info.text_content.text);
            }
        }

        public static void Run(string line) {
            // The split keeps at most three words, so the TEXT of type keeps its spaces. A missing
            // word throws and is reported below like any other failure.
            string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            try {
                switch (w[0]) {
                    case "type": Find(w[1]).GetComponent<InputField>().text = w.Length > 2 ? w[2] : ""; break;
                    case "click": Click(Find(w[1]), w[2]); break;
                    // Any word other than on turns the toggle off.
                    case "toggle": Find(w[1]).GetComponent<Toggle>().isOn = w[2] == "on"; break;
                    case "wait":
                        // A step of real time a frame as well: the web files and the server's replies take real time.
                        for (float t = 0; t < float.Parse(w[1], CultureInfo.InvariantCulture); t += PlayerLoop.step) {
                            Frame();
                            Thread.Sleep((int)(PlayerLoop.step * 1000));
                        }
                        break;
                    case "screen": ScreenLines(w.Length > 1 ? Find(w[1]).transform : null).ForEach(Console.WriteLine); break;
                    case "tree":
                        Transform p = Find(w[1]).transform;
                        for (int i = 0; i < p.childCount; i++) {
                            GameObject c = p.GetChild(i).gameObject;
                            Console.WriteLine((c.activeSelf ? "  + " : "  - ") + c.name);
                        }
                        break;
                    case "quit": Application.Quit(); break;
                    default: Console.WriteLine(Help); break;
                }
            } catch (Exception e) {
                // A failure inside a clicked method arrives wrapped by reflection, so its inner
                // message is the one printed.
                Console.WriteLine("! " + (e is TargetInvocationException ? e.InnerException : e).Message);
            }
        }

        // "Canvas/loginPanel/input" from a root; "name#2" is the third child of that name.
        public static GameObject Find(string path) {
            string[] parts = path.Split('/');
            // Only the first name goes through GameObject.Find, and each following name must be a
            // direct child.
            Transform t = GameObject.Find(parts[0])?.transform ?? throw new Exception("no object " + parts[0]);
            foreach (string part in parts.Skip(1)) {
                string[] ni = part.Split('#');
                int n = ni.Length > 1 ? int.Parse(ni[1]) : 0;
                Transform next = null;
                for (int i = 0; i < t.childCount && next == null; i++)
                    if (t.GetChild(i).gameObject.name == ni[0] && n-- == 0) next = t.GetChild(i);
                t = next ?? throw new Exception("no object " + part + " under " + t.gameObject.name);
            }
            return t.gameObject;
        }

        // Calls the On... method a button or toggle of this object is wired to in the scene.
        static void Click(GameObject go, string call) {
            string[] m = call.Split(' ', 2);
            // The method is found by name and parameter count on the object's own components, not
            // read from its listeners, and the first match is called.
            foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.gameObject == go)) {
                MethodInfo method = mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .FirstOrDefault(x => x.Name == m[0] && x.GetParameters().Length == (m.Length > 1 ? 1 : 0));
                if (method == null) continue;
                // Convert.ChangeType turns "true" into a bool and "3" into an int. A type it
                // cannot reach, such as an enum, throws.
                object[] a = m.Length > 1 ? new[] { Convert.ChangeType(m[1], method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) } : null;
                method.Invoke(mb, a);
                return;
            }
            throw new Exception("no " + m[0] + " on " + go.name);
        }

        // The active texts, input fields and bars, one a line, with the object that holds them.
        public static List<string> ScreenLines(Transform under = null) {
            var lines = new List<string>();
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
                if ((under == null || Under(text.transform, under)) && !string.IsNullOrEmpty(text.text)) lines.Add("  " + PathOf(text.transform) + ": " + text.text.Replace("\n", " / "));
            foreach (InputField f in UnityEngine.Object.FindObjectsOfType<InputField>())
                if (under == null || Under(f.transform, under)) lines.Add("  " + PathOf(f.transform) + " [" + f.text + "]");
            foreach (Slider s in UnityEngine.Object.FindObjectsOfType<Slider>())
                if (under == null || Under(s.transform, under)) lines.Add("  " + PathOf(s.transform) + " (" + s.value.ToString("0.##", CultureInfo.InvariantCulture) + ")");
            return lines;
        }

        static bool Under(Transform t, Transform p) {
            // t itself counts, so the object given to screen is included.
            for (; t != null; t = t.parent) if (t == p) return true;
            return false;
        }

        static string PathOf(Transform t) {
            return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
        }
    }
}
