// Stand-in for the Unity engine: Resources, assets, AudioSource, PlayerPrefs, Application, Debug and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
    public struct Quaternion {
        public Vector3 eulerAngles;
    }

    public class TextAsset : Object {
        public string text { get; internal set; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object {
        public float length { get { return 0; } }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1;
        public void Play() { }
        public void Stop() { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public static class Resources {
        /// <summary>The game's Resources folder; set by the host.</summary>
        public static string rootPath = "Resources";
        static readonly Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();

        /// <summary>A TextAsset reads path.json/.txt under rootPath (null when missing); other types are blank placeholders.</summary>
        public static T Load<T>(string path) where T : Object {
            if (typeof(T) == typeof(TextAsset)) {
                foreach (string ext in new[] { ".json", ".txt" }) {
                    string file = Path.Combine(rootPath, path + ext);
                    if (File.Exists(file)) return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
                }
                return null;
            }
            if (!cache.TryGetValue((typeof(T), path), out var asset))
                cache[(typeof(T), path)] = asset = Placeholder(typeof(T), Path.GetFileName(path));
            return (T)asset;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object {
            return new ResourceRequest { asset = Load<T>(path), isDone = true };
        }

        /// <summary>A blank asset; a GameObject is a prefab (outside the scene).</summary>
        internal static Object Placeholder(Type t, string name) {
            if (t == typeof(GameObject)) return new GameObject(name, null, false) { autoAdd = true };
            var o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }
    }

    /// <summary>Values kept in a JSON file at filePath (set by the host), loaded on first use and saved on each change.</summary>
    public static class PlayerPrefs {
        public static string filePath;
        static Dictionary<string, string> values;
        static string loadedFrom;

        static Dictionary<string, string> Values() {
            if (values == null || loadedFrom != filePath) {
                loadedFrom = filePath;
                values = filePath != null && File.Exists(filePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath))
                    : new Dictionary<string, string>();
            }
            return values;
        }

        public static bool HasKey(string key) { return Values().ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { return Values().TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values()[key] = value; Save(); }
        public static void DeleteKey(string key) { Values().Remove(key); Save(); }
        public static void Save() {
            if (filePath != null) File.WriteAllText(filePath, JsonSerializer.Serialize(Values()));
        }
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsEditor }

    public static class Application {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isQuitting;
        /// <summary>Raised by Quit, after the scripts' OnApplicationQuit; the host ends on it.</summary>
        public static event Action quitting;

        public static void Quit() {
            if (isQuitting) return;
            isQuitting = true;
            foreach (var mb in PlayerLoop.behaviours.ToArray()) if (mb.live) PlayerLoop.Call(mb, "OnApplicationQuit");
            quitting?.Invoke();
        }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public static class Debug {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>Builds the named scene again; set by the host.</summary>
        public static Action<string> sceneBuilder;

        /// <summary>At the end of the frame: destroys the scene's objects, then calls sceneBuilder.</summary>
        public static void LoadScene(string sceneName) { PlayerLoop.pendingScene = sceneName; }
    }
}
