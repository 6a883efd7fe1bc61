// Stand-in for the Unity engine: Object, GameObject, Component, Transform and MonoBehaviour as a tree of objects.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b) {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object x ? this == x : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Unity's ToString appends the type in parentheses, as "Cube (UnityEngine.GameObject)";
        /// this stub returns the name alone.
        /// </summary>
        public override string ToString() { return name; }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (obj) PlayerLoop.destroyQueue.Add(obj); }
        /// <summary>Keeps the object's root through SceneManager.LoadScene.</summary>
        public static void DontDestroyOnLoad(Object target) {
            // Unity honours DontDestroyOnLoad only for root objects and warns for others; this
            // stub marks the root of whatever object it gets.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.Root().gameObject.dontDestroy = true;
        }
        /// <summary>The components of type T on active scene objects, in hierarchy order (adds none).</summary>
        public static T[] FindObjectsOfType<T>() where T : Object {
            var found = new List<T>();
            foreach (var go in PlayerLoop.SceneObjects())
                if (go.activeInHierarchy) foreach (var c in go.components) if (c is T t && !c.destroyed) found.Add(t);
            return found.ToArray();
        }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return SceneData.Instantiate(original, parent); }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    /// <summary>
    /// Unity's Behaviour has an enabled flag that gates Update and fires OnEnable/OnDisable; this
    /// stub's Behaviour has none.
    /// </summary>
    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started, live;

        /// <summary>Runs the routine up to its first yield now, the rest in later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            if (!gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            PlayerLoop.coroutines.Add(co);
            PlayerLoop.Step(co);
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) PlayerLoop.coroutines.Remove(routine); }
        public static void print(object message) { Debug.Log(message); }
        public void Invoke(string methodName, float time) { PlayerLoop.invokes.Add((this, methodName, Time.time + time)); }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true, isPrefab, autoAdd, dontDestroy;
        internal int depth;
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name) : this(name, null, true) { }
        /// <summary>A new object under parent, or a root of the scene, or (inScene false) a prefab.</summary>
        internal GameObject(string name, Transform parent, bool inScene) {
            this.name = name;
            isPrefab = !inScene;
            // Unity gives a new GameObject a plain Transform; this stub gives every object a
            // RectTransform.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            if (parent != null) { transform.parentT = parent; parent.children.Add(transform); }
            else if (inScene) PlayerLoop.roots.Add(this);
        }

        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy {
            get {
                if (!m_Active || destroyed) return false;
                var p = transform.parentT;
                return ReferenceEquals(p, null) ? !isPrefab : p.gameObject.activeInHierarchy;
            }
        }
        public void SetActive(bool value) {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (activeInHierarchy != was) PlayerLoop.Activate(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        /// <summary>Adds the component (and those it requires), fills its scene fields, and wakes it if active.</summary>
        public Component AddComponent(Type type) {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (Get(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) {
                PlayerLoop.Register(mb);
                SceneData.Added(mb);
            }
            return c;
        }
        internal Component Get(Type type) {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        /// <summary>On objects the stand-in made (scene data, copies, placeholders) a missing component is added.</summary>
        public T GetComponent<T>() {
            Type t = typeof(T);
            Component c = Get(t);
            if (c == null && autoAdd && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) c = AddComponent(t);
            return (T)(object)c;
        }

        /// <summary>The active object at this path ("A/B"), its first part matched anywhere in the scene.</summary>
        public static GameObject Find(string name) {
            // In Unity a leading "/" limits the first part to root objects; here it is trimmed, so
            // "/A" matches A at any depth.
            string[] parts = name.Trim('/').Split('/');
            foreach (var go in PlayerLoop.SceneObjects()) {
                if (go.name != parts[0] || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = t.children.Find(c => c.gameObject.name == parts[i] && c.gameObject.activeInHierarchy);
                if (t != null) return t.gameObject;
            }
            return null;
        }
    }

    public class Transform : Component {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 local = Vector3.zero, euler = Vector3.zero;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentT; } }
        internal Transform Root() { return ReferenceEquals(parentT, null) ? this : parentT.Root(); }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Vector3 position {
            // Sums parent positions only; Unity also applies each parent's rotation and scale.
            get { return ReferenceEquals(parentT, null) ? local : parentT.position + local; }
            set { local = ReferenceEquals(parentT, null) ? value : value - parentT.position; }
        }
        public Quaternion rotation { get { return new Quaternion { eulerAngles = euler }; } }
        /// <summary>
        /// Unity composes rotations as quaternions in local space; this stub adds Euler angles per
        /// axis, each kept within (-360, 360) by %.
        /// </summary>
        public void Rotate(Vector3 eulers) { euler = new Vector3((euler.x + eulers.x) % 360, (euler.y + eulers.y) % 360, (euler.z + eulers.z) % 360); }
        /// <summary>
        /// Unity's Translate moves along the object's own rotated axes by default; this stub adds
        /// the vector to the local position unrotated.
        /// </summary>
        public void Translate(Vector3 translation) { local = local + translation; }

        /// <summary>The child at this path, active or not; on objects the stand-in made, a missing one is made.</summary>
        public Transform Find(string n) {
            Transform t = this;
            foreach (string part in n.Split('/')) {
                var next = t.children.Find(c => c.gameObject.name == part);
                if (next == null && t.gameObject.autoAdd) next = new GameObject(part, t, true) { autoAdd = true, depth = t.gameObject.depth + 1 }.transform;
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetParent(Transform p) {
            GameObject go = gameObject;
            bool was = go.activeInHierarchy;
            if (ReferenceEquals(parentT, null)) PlayerLoop.roots.Remove(go); else parentT.children.Remove(this);
            // Unity's SetParent keeps the world position by default; this stub keeps the local
            // position, so the world position follows the new parent.
            parentT = p;
            if (ReferenceEquals(p, null)) { go.isPrefab = false; PlayerLoop.roots.Add(go); } else p.children.Add(this);
            if (go.activeInHierarchy != was) PlayerLoop.Activate(go, !was);
        }
        internal virtual void CopyFrom(Transform s) { local = s.local; euler = s.euler; localScale = s.localScale; }
    }

    public class RectTransform : Transform {
        public Vector2 anchoredPosition { get { return new Vector2(local.x, local.y); } set { local = new Vector3(value.x, value.y, local.z); } }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        internal override void CopyFrom(Transform s) { base.CopyFrom(s); sizeDelta = ((RectTransform)s).sizeDelta; }
    }
}
