// Stand-in for UnityEngine (Unity's engine API): Object (identity, destroy, instantiate by cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int ids;
        readonly int id = ++ids;
        internal string _name = "";
        internal bool destroyed;
        internal static readonly List<(Object o, float t)> pending = new List<(Object, float)>();
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Type[] Bases = { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        public string name
        {
            get => this is Component c ? c.gameObject._name : _name;
            set { if (this is Component c) c.gameObject._name = value; else _name = value; }
        }

        public int GetInstanceID() => id;
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        // Unity destroys at the end of the frame (after the delay).
        public static void Destroy(Object obj, float t = 0f) { if (obj) pending.Add((obj, Time.time + t)); }

        internal static void RunDestroys()
        {
            for (int i = 0; i < pending.Count; i++)
                if (pending[i].t <= Time.time) { var o = pending[i].o; pending.RemoveAt(i--); Kill(o); }
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            // A Transform passed to Destroy is silently skipped here, whereas Unity refuses it
            // with an error log telling the caller to destroy the GameObject instead.
            if (o is GameObject g) { g.transform.parentT?.children.Remove(g.transform); KillTree(g); }
            else if (o is Transform) return;
            else if (o is Component c) { c.Drop(); c.go.comps.Remove(c); }
            else o.destroyed = true;
        }

        static void KillTree(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) c.Drop();
            foreach (var ch in g.transform.children.ToArray()) KillTree(ch.go);
            g.destroyed = true;
            Scene.objects.Remove(g);
        }

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Clone(original, parent, true, position, rotation);

        static T Clone<T>(T original, Transform parent, bool place, Vector3 pos, Quaternion rot) where T : Object
        {
            var src = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects and components can be cloned in this stub; Unity's Instantiate also
            // copies other objects such as a ScriptableObject, and its exception for a null
            // original has its own message.
            if (src == null) throw new ArgumentException("Instantiate: the object to clone is null or not a GameObject/Component");
            var map = new Dictionary<Object, Object>();
            var g = Copy(src, map, null);
            foreach (var kv in map)
                if (kv.Key is Component c && !(c is Transform)) { CopyFields(c, kv.Value, map); if (c is Behaviour b) ((Behaviour)kv.Value).on = b.on; }
            var t = g.transform;
            g._name = src._name + "(Clone)";
            if (!place && parent == null) { t.lp = src.transform.position; t.lr = src.transform.rotation; }
            if (parent != null) { t.parentT = parent; parent.children.Add(t); if (parent.go.isAsset) g.MakeAsset(); }
            if (place) { t.position = pos; t.rotation = rot; }
            g.SyncTree();
            return (T)(original is GameObject ? g : map[original]);
        }

        static GameObject Copy(GameObject s, Dictionary<Object, Object> map, Transform parent)
        {
            var g = new GameObject(s._name) { layer = s.layer, tag = s.tag, active = s.active };
            Transform st = s.transform, t = g.transform;
            map[s] = g;
            map[st] = t;
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            foreach (var c in s.comps)
                if (!(c is Transform))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.go = g;
                    g.comps.Add(n);
                    map[c] = n;
                }
            foreach (var ch in st.children) Copy(ch.go, map, t);
            return g;
        }

        // Stand-in classes: every field; project classes: the fields Unity serializes.
        static void CopyFields(object a, object b, Dictionary<Object, Object> map)
        {
            for (var t = a.GetType(); Array.IndexOf(Bases, t) < 0; t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (IsStub(t) || Serialized(f)) f.SetValue(b, Remap(f.GetValue(a), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            if (v is Array a)
            {
                var r = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < r.Length; i++) r.SetValue(Remap(a.GetValue(i), map), i);
                return r;
            }
            var type = v.GetType();
            if (v is IList l && type.IsGenericType)
            {
                var r = (IList)Activator.CreateInstance(type);
                foreach (var e in l) r.Add(Remap(e, map));
                return r;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !IsStub(type) && type.Assembly != typeof(object).Assembly)
            {
                var r = Activator.CreateInstance(type, true);
                CopyFields(v, r, map);
                return r;
            }
            return v;
        }

        static bool IsStub(Type t) => t.Assembly == typeof(Object).Assembly;

        static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType);

        /// <summary>
        /// Nested containers such as a list of lists or an array of arrays pass this test, while
        /// Unity does not serialize them.
        /// </summary>
        static bool Serializable(Type t) =>
            !typeof(Delegate).IsAssignableFrom(t) &&
            (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsStub(t)
             || t.IsArray && t.GetArrayRank() == 1 && Serializable(t.GetElementType())
             || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0])
             || !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly);

        // As in Unity, a serialized string, array or list field of a script is never null.
        internal static void FillNulls(object o)
        {
            for (var t = o.GetType(); !IsStub(t); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    if (!Serialized(f) || f.GetValue(o) != null) continue;
                    var ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                }
        }
    }
}
