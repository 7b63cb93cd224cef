// Stand-in for UnityEngine (Unity's engine API): the player loop the host drives, and the scene registry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly List<string> DrawLog = new List<string>();
        public static readonly List<string> Log = new List<string>();

        public static void Frame(float dt = 1f / 60f)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            Time.frameCount++;
            foreach (var b in Scene.All<MonoBehaviour>())
                if (b.live && !b.started) { b.started = true; b.Call("Start"); }
            // Here FixedUpdate runs exactly once per Frame with the same dt. Unity instead runs it
            // on a fixed timestep, zero or more times per frame.
            Each("FixedUpdate");
            Physics.Step(dt);
            Each("Update");
            MonoBehaviour.RunTimers();
            DG.Tweening.DOTween.Step(dt);
            Each("LateUpdate");
            MonoBehaviour.RunEndOfFrame();
            Object.RunDestroys();
        }

        static void Each(string method)
        {
            foreach (var b in Scene.All<MonoBehaviour>())
                if (b.live && b.started) b.Call(method);
        }

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (int n = (int)Math.Ceiling(seconds / dt - 1e-3); n > 0; n--) Frame(dt);
        }

        public static void Reset()
        {
            foreach (var g in Scene.objects)
            {
                g.destroyed = true;
                foreach (var c in g.comps) { c.destroyed = true; if (c is MonoBehaviour m) m.live = false; }
            }
            Scene.objects.Clear();
            MonoBehaviour.routines.Clear();
            MonoBehaviour.invokes.Clear();
            Object.pending.Clear();
            Time.deltaTime = Time.time = 0;
            Time.frameCount = 0;
            Input.Reset();
            // Screen is fixed at 1080 by 1920 here; in Unity it reports the real display.
            Screen.width = 1080;
            Screen.height = 1920;
            Application.platform = RuntimePlatform.Android;
            Application.targetFrameRate = -1;
            QualitySettings.activeColorSpace = ColorSpace.Gamma;
            PlayerPrefs.data.Clear();
            Resources.assets.Clear();
            LayerMask.user.Clear();
            Log.Clear();
            DrawLog.Clear();
            Random.Reset();
            Physics.ResetStatics();
            DG.Tweening.DOTween.Clear();
            helper.UnionAds.Instance.closeEarly = false;
        }
    }

    internal static class Scene
    {
        // Every live GameObject, assets included (flagged isAsset).
        internal static readonly List<GameObject> objects = new List<GameObject>();

        internal static IEnumerable<T> All<T>() where T : Component
        {
            var r = new List<T>();
            foreach (var g in objects)
                if (!g.isAsset && g.activeInHierarchy)
                    foreach (var c in g.comps) if (c is T t) r.Add(t);
            return r;
        }
    }
}
