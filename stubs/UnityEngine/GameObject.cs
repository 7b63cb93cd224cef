// Stand-in for UnityEngine (Unity's engine API): GameObject, Component, Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true, isAsset;
        public int layer;
        /// <summary>
        /// Accepts any string, while Unity throws when a tag is set that is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            _name = name;
            transform = new Transform { go = this };
            comps.Add(transform);
            Scene.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parentT == null || transform.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            SyncTree();
        }

        internal void SyncTree()
        {
            if (destroyed) return;
            foreach (var c in comps.ToArray()) if (c is MonoBehaviour m) m.Sync();
            foreach (var ch in transform.children.ToArray()) ch.go.SyncTree();
        }

        internal void MakeAsset()
        {
            isAsset = true;
            foreach (var ch in transform.children) ch.go.MakeAsset();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour m) { FillNulls(m); m.Sync(); }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var r = new List<T>();
            foreach (var c in comps) if (c is T t) r.Add(t);
            return r.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var a = GetComponentsInChildren<T>();
            return a.Length > 0 ? a[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            Collect(r, includeInactive);
            return r.ToArray();
        }

        void Collect<T>(List<T> r, bool all)
        {
            if (!all && !activeInHierarchy) return;
            foreach (var c in comps) if (c is T t) r.Add(t);
            foreach (var ch in transform.children) ch.go.Collect(r, all);
        }

        /// <summary>
        /// Inactive parents are searched too, while Unity's GetComponentInParent skips inactive
        /// objects unless includeInactive is true.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parentT)
                foreach (var c in t.go.comps) if (c is T r) return r;
            return default;
        }

        // Calls the method on every script of this object, private ones too, with or without the argument.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in comps.ToArray()) if (c is MonoBehaviour m && !m.destroyed) m.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);

        internal void Drop()
        {
            if (this is MonoBehaviour m) m.Gone();
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get => on;
            set { if (on == value) return; on = value; (this as MonoBehaviour)?.Sync(); }
        }

        public bool isActiveAndEnabled => on && go.activeInHierarchy;
    }
}
