// Stand-in for the Unity engine: scene data (the fields a scene would wire) and Instantiate's copy of an object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    // The one place that plays the scene files' part.
    internal static class SceneData {
        const int ListCount = 10, MaxDepth = 8;
        static readonly Assembly engine = typeof(Object).Assembly;

        static int filling;
        static readonly List<MonoBehaviour> toWake = new List<MonoBehaviour>();

        // Fills the new script's fields, then wakes it and the scripts made for them (as a scene, every field is set before any Awake).
        internal static void Added(MonoBehaviour mb) {
            toWake.Add(mb);
            filling++;
            try { Fill(mb); PlayerLoop.designed?.Invoke(mb); } finally { filling--; }
            if (filling > 0) return;
            var list = toWake.ToArray();
            toWake.Clear();
            foreach (var m in list) if (m.gameObject.activeInHierarchy) PlayerLoop.Wake(m);
        }

        // Fills each null public field of a game script as a scene would: a string with "", a Component or
        // GameObject with a new child named after the field (none when that script is already on the
        // owner or above it; "...prefab..." fields get a prefab outside the scene; a component with
        // Show/Hide starts hidden), a required component with the owner's own (in the class that requires it), Sprite/AudioClip with a blank
        // placeholder, a List or array of those with ListCount elements, other lists empty.
        static void Fill(MonoBehaviour owner) {
            Type type = owner.GetType();
            if (type.Assembly == engine || owner.gameObject.depth >= MaxDepth) return;
            foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                if (f.IsInitOnly || f.IsDefined(typeof(HideInInspector)) || f.GetValue(owner) != null) continue;
                Type ft = f.FieldType;
                object v;
                if (ft == typeof(string)) v = "";
                else if (f.DeclaringType.GetCustomAttributes<RequireComponent>(false).Any(r => r.m_Type0 == ft)) v = owner.gameObject.Get(ft);
                else if (ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) {
                    Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                    var items = new List<object>();
                    if (Placeable(et)) for (int i = 0; i < ListCount; i++) items.Add(Make(owner, f.Name + i, et));
                    IList list = ft.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(ft);
                    for (int i = 0; i < items.Count; i++) if (ft.IsArray) list[i] = items[i]; else list.Add(items[i]);
                    v = list;
                } else v = Placeable(ft) ? Make(owner, f.Name, ft) : null;
                if (v != null) f.SetValue(owner, v);
            }
        }

        static bool Placeable(Type t) {
            return t == typeof(GameObject) || t == typeof(Sprite) || t == typeof(AudioClip) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract;
        }

        static object Make(MonoBehaviour owner, string name, Type t) {
            if (t == typeof(Sprite) || t == typeof(AudioClip)) return Resources.Placeholder(t, name);
            if (t.Assembly != engine)
                for (var a = owner.transform; a != null; a = a.parentT) if (a.gameObject.Get(t) != null) return null;
            bool prefab = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
            var go = new GameObject(name, prefab ? null : owner.transform, !prefab) { autoAdd = true, depth = owner.gameObject.depth + 1 };
            if (t == typeof(GameObject)) return go;
            if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
            if (!prefab && t.GetMethods().Any(m => m.Name == "Show") && t.GetMethods().Any(m => m.Name == "Hide")) go.m_Active = false;
            return go.AddComponent(t);
        }

        /// <summary>Copies the object tree and its components' serialized fields (references into the tree go to the copies).</summary>
        internal static T Instantiate<T>(T original, Transform parent) where T : Object {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Clone(src, parent, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            if (copy.activeInHierarchy) PlayerLoop.Activate(copy, true);
            return (T)map[original];
        }

        static GameObject Clone(GameObject s, Transform parent, Dictionary<object, object> map) {
            var d = new GameObject(s.name, parent, true) { autoAdd = true, depth = s.depth, m_Active = s.m_Active };
            map[s] = d;
            map[s.transform] = d.transform;
            d.transform.CopyFrom(s.transform);
            foreach (var c in s.components) {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = d;
                d.components.Add(n);
                if (n is MonoBehaviour mb) PlayerLoop.Register(mb);
                map[c] = n;
            }
            foreach (var t in s.transform.children.ToArray()) if (!t.gameObject.destroyed) Clone(t.gameObject, d.transform, map);
            return d;
        }

        /// <summary>Public fields of game scripts, all fields of the engine's own components; plain values, objects and lists only.</summary>
        static void CopyFields(Component s, Component d, Dictionary<object, object> map) {
            for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t.IsSubclassOf(typeof(Behaviour)); t = t.BaseType) {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsInitOnly || !(f.IsPublic || t.Assembly == engine)) continue;
                    object v = f.GetValue(s);
                    if (v == null || v.GetType().IsValueType || v is string || v is Object) f.SetValue(d, Remap(v, map));
                    else if (v is IList list && (v is Array || v.GetType().IsGenericType)) {
                        IList copy = v is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : (IList)Activator.CreateInstance(v.GetType());
                        for (int i = 0; i < list.Count; i++) if (v is Array) copy[i] = Remap(list[i], map); else copy.Add(Remap(list[i], map));
                        f.SetValue(d, copy);
                    }
                }
            }
        }

        static object Remap(object v, Dictionary<object, object> map) {
            return v != null && map.TryGetValue(v, out var m) ? m : v;
        }
    }
}
