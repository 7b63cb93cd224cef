// Stand-in for UnityEngine (Unity's engine API): MonoBehaviour life cycle, Invoke, coroutines, ScriptableObject, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        internal static readonly List<(MonoBehaviour b, string m, float t)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition) { m = x; break; }
            return methods[(type, name)] = m;
        }

        internal static object Run(MethodInfo m, object target, object arg) =>
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);

        // Calls a message/life-cycle method by name; one returning IEnumerator runs as a coroutine, as in Unity.
        internal void Call(string name, object arg = null)
        {
            var m = Find(GetType(), name);
            if (m != null && Run(m, this, arg) is IEnumerator e) StartCoroutine(e);
        }

        // Awake once when first active in the hierarchy, then OnEnable/OnDisable as the enabled state changes.
        internal void Sync()
        {
            if (go.isAsset) return;
            bool active = !destroyed && go.activeInHierarchy;
            if (active && !awoken) { awoken = true; Call("Awake"); active = !destroyed && go.activeInHierarchy; }
            bool want = active && on;
            if (want != live) { live = want; Call(want ? "OnEnable" : "OnDisable"); }
        }

        internal void Gone()
        {
            if (live) { live = false; Call("OnDisable"); }
            if (awoken) Call("OnDestroy");
        }

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) => invokes.Add((this, methodName, Time.time + time));

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Find(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!", this); return null; }
            return Begin((IEnumerator)Run(m, this, null), methodName);
        }

        Coroutine Begin(IEnumerator it, string name)
        {
            var c = new Coroutine { owner = this, it = it, name = name };
            routines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in routines) if (c.owner == this && c.name == methodName) c.done = true;
        }

        // Invoke timers and coroutines waiting for a frame, a time or another coroutine.
        internal static void RunTimers()
        {
            foreach (var i in invokes.ToArray())
                if (i.t <= Time.time && invokes.Remove(i) && !i.b.destroyed) i.b.Call(i.m);
            foreach (var c in routines.ToArray())
            {
                if (c.done || c.owner.destroyed || !c.owner.go.activeInHierarchy) c.done = true;
                else if (c.wait is WaitForSeconds ? Time.time >= c.until
                         : c.wait is Coroutine n ? n.done
                         : !(c.wait is WaitForEndOfFrame) && c.frame < Time.frameCount) c.Step();
            }
            routines.RemoveAll(c => c.done);
        }

        internal static void RunEndOfFrame()
        {
            foreach (var c in routines.ToArray())
                if (!c.done && c.wait is WaitForEndOfFrame && !c.owner.destroyed) c.Step();
            routines.RemoveAll(c => c.done);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator it;
        internal string name;
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;

        internal void Step()
        {
            if (!it.MoveNext()) { done = true; return; }
            wait = it.Current is IEnumerator e ? owner.StartCoroutine(e) : it.Current;
            frame = Time.frameCount;
            if (wait is WaitForSeconds w) until = Time.time + w.seconds;
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = (T)Activator.CreateInstance(typeof(T), true);
            FillNulls(o);
            foreach (var n in new[] { "Awake", "OnEnable" })
            {
                var m = MonoBehaviour.Find(typeof(T), n);
                if (m != null) MonoBehaviour.Run(m, o, null);
            }
            return o;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public sealed class ExecuteInEditMode : Attribute { }

    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// The menu name is dropped in this stub, whereas Unity's attribute keeps it as its
        /// componentMenu for the editor's Add Component menu.
        /// </summary>
        public AddComponentMenu(string menuName) { }
    }
}
