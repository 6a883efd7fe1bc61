// Stand-in for the Unity engine: the player loop (life cycle, coroutines, Invoke, destroys) on a simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine {
    public static class Time {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>Runs frames; used by the host and the tests, not by the game scripts.</summary>
    public static class PlayerLoop {
        public const float step = 1f / 30;
        /// <summary>Called when the scene data has filled a new script's fields: the host sets what the scene files design there.</summary>
        public static Action<MonoBehaviour> designed;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour mb, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static string pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>One frame: clock, Start, Update, Invoke, coroutines, destroys, scene load.</summary>
        public static void Frame() {
            Time.frameCount++;
            Time.deltaTime = step;
            // The clock advances exactly one step (1/30 s) per frame whatever real time passes;
            // Unity measures real elapsed time.
            Time.time = Time.frameCount * step;
            foreach (var mb in startQueue.ToArray()) {
                startQueue.Remove(mb);
                if (mb.started || !mb.live) continue;
                mb.started = true;
                Call(mb, "Start");
            }
            // Only Start, Update, invoked methods and coroutines run here; LateUpdate, FixedUpdate
            // and Unity's other loop messages are never called.
            foreach (var mb in updaters.ToArray()) if (mb.live && mb.started) Call(mb, "Update");
            foreach (var inv in invokes.ToArray()) {
                if (inv.at > Time.time + 1e-4f) continue;
                invokes.Remove(inv);
                if (inv.mb) Call(inv.mb, inv.method);
            }
            foreach (var co in coroutines.ToArray()) {
                if (co.lastFrame == Time.frameCount || !coroutines.Contains(co)) continue;
                if (Time.time + 1e-4f < co.resumeAt || (co.waitFor != null && co.waitFor.keepWaiting)) continue;
                Step(co);
            }
            while (destroyQueue.Count > 0) {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            if (pendingScene != null) {
                string scene = pendingScene;
                pendingScene = null;
                foreach (var go in roots.ToArray()) if (!go.dontDestroy) DestroyNow(go);
                SceneManagement.SceneManager.sceneBuilder?.Invoke(scene);
            }
        }

        /// <summary>Destroys every scene object and clears the loop and the clock (for tests).</summary>
        public static void Reset() {
            foreach (var go in roots.ToArray()) DestroyNow(go);
            coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); startQueue.Clear();
            pendingScene = null;
            Time.frameCount = 0; Time.time = 0; Time.deltaTime = 0;
            Application.isQuitting = false;
        }

        internal static IEnumerable<GameObject> SceneObjects() {
            var stack = new Stack<Transform>();
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
            while (stack.Count > 0) {
                var t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        internal static void Register(MonoBehaviour mb) {
            behaviours.Add(mb);
            if (Method(mb.GetType(), "Update") != null) updaters.Add(mb);
        }

        /// <summary>Awake (once), then OnEnable; Start waits for the next frame.</summary>
        internal static void Wake(MonoBehaviour mb) {
            if (mb.live || mb.destroyed) return;
            if (!mb.awoken) {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            }
            mb.live = true;
            Call(mb, "OnEnable");
            if (!mb.started) startQueue.Add(mb);
        }

        static void Sleep(MonoBehaviour mb) {
            if (!mb.live) return;
            mb.live = false;
            Call(mb, "OnDisable");
            coroutines.RemoveAll(c => ReferenceEquals(c.owner, mb));
        }

        /// <summary>The object's subtree became active (on) or inactive in the hierarchy: the subtree is taken before any
        /// callback runs, so a child that a callback deactivates is still disabled with it.</summary>
        internal static void Activate(GameObject go, bool on) {
            var tree = new List<GameObject>();
            Subtree(go, tree);
            foreach (var g in tree)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && g.activeInHierarchy == on) { if (on) Wake(mb); else Sleep(mb); }
        }

        static void Subtree(GameObject go, List<GameObject> tree) {
            tree.Add(go);
            foreach (var t in go.transform.children) if (t.gameObject.m_Active) Subtree(t.gameObject, tree);
        }

        /// <summary>
        /// A component that is not a MonoBehaviour is only flagged destroyed and stays in its
        /// object's list; Unity removes it and refuses to destroy a Transform.
        /// </summary>
        internal static void DestroyNow(Object o) {
            if (o.destroyed) return;
            if (o is GameObject go) {
                if (go.activeInHierarchy) Activate(go, false);
                foreach (var t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
                foreach (var c in go.components.ToArray()) DestroyNow(c);
                if (ReferenceEquals(go.transform.parentT, null)) roots.Remove(go); else go.transform.parentT.children.Remove(go.transform);
                go.destroyed = true;
            } else if (o is MonoBehaviour mb) {
                Sleep(mb);
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb); updaters.Remove(mb); startQueue.Remove(mb);
                invokes.RemoveAll(i => ReferenceEquals(i.mb, mb));
                mb.gameObject.components.Remove(mb);
                mb.destroyed = true;
            } else o.destroyed = true;
        }

        internal static void Step(Coroutine co) {
            co.lastFrame = Time.frameCount;
            co.waitFor = null;
            co.resumeAt = 0;
            while (co.stack.Count > 0) {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); } catch (Exception e) { Debug.LogError("Exception in coroutine of " + co.owner.GetType().Name + ": " + e); break; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                else co.waitFor = y as YieldInstruction;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        internal static MethodInfo Method(Type type, string name) {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message method by reflection, as Unity does; an exception is logged.</summary>
        internal static void Call(MonoBehaviour mb, string name) {
            var m = Method(mb.GetType(), name);
            if (m == null) return;
            // A message such as Start that returns IEnumerator is not run as a coroutine, unlike
            // Unity; the returned iterator is discarded without running.
            try { m.Invoke(mb, null); } catch (TargetInvocationException e) { Debug.LogError("Exception in " + mb.GetType().Name + "." + name + ": " + e.InnerException); }
        }
    }

    public class YieldInstruction {
        internal virtual bool keepWaiting { get { return false; } }
    }

    public sealed class Coroutine : YieldInstruction {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeAt;
        internal YieldInstruction waitFor;
        internal int lastFrame;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
        internal override bool keepWaiting { get { return !done && PlayerLoop.coroutines.Contains(this); } }
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction {
        public bool isDone { get; internal set; }
        internal override bool keepWaiting { get { return !isDone; } }
    }

    public class ResourceRequest : AsyncOperation {
        public Object asset { get; internal set; }
    }

    /// <summary>A real HTTP GET on a background task; a coroutine yielding it resumes when it is done.</summary>
    public class WWW : YieldInstruction, IDisposable {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        volatile bool done;
        public string text { get; private set; } = "";
        public string error { get; private set; }
        internal override bool keepWaiting { get { return !done; } }

        public WWW(string url) {
            Task.Run(async () => {
                try {
                    using var resp = await client.GetAsync(url);
                    if (resp.IsSuccessStatusCode) text = await resp.Content.ReadAsStringAsync();
                    else error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                } catch (Exception e) {
                    error = e.Message;
                }
                done = true;
            });
        }

        public void Dispose() { }
    }
}
