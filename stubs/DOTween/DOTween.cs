// Stand-in for DOTween (Demigiant's tweening library): tweens advanced by the frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core.Easing;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuad, InCubic, InBack, OutBack, InElastic, OutElastic, InBounce, OutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal Object target;
        internal float duration, delay;
        internal double elapsed; // double: n frames of dt add up to n*dt
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad; // DOTween's default ease
        internal bool started, dead;
        internal Action begin, from;
        internal Action<float> apply;
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Make<float>(null, () => getter(), x => setter(x), endValue, duration, Lerp);

        /// <summary>
        /// Tweens move only when Step is called, whereas DOTween updates its tweens by itself every
        /// frame.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (var w in tweens.ToArray())
            {
                if (w.dead) continue;
                if ((object)w.target != null && w.target == null) { w.dead = true; continue; } // target destroyed
                w.elapsed += dt;
                double p = w.elapsed - w.delay;
                if (p < 0) continue;
                if (!w.started) { w.started = true; w.begin(); }
                bool yoyo = w.loopType == LoopType.Yoyo;
                bool done = w.loops > 0 && p >= w.duration * w.loops;
                float f;
                if (done) f = yoyo && w.loops % 2 == 0 ? 0 : 1;
                else
                {
                    int k = (int)(p / w.duration);
                    float x = (float)(p / w.duration - k);
                    f = EaseManager.Evaluate(w.ease, yoyo && k % 2 == 1 ? 1 - x : x);
                }
                w.apply(f);
                if (done) { w.dead = true; w.onComplete?.Invoke(); }
            }
            tweens.RemoveAll(w => w.dead);
        }

        internal static void Clear() { foreach (var w in tweens) w.dead = true; tweens.Clear(); }

        internal static int Kill(Object target)
        {
            int n = 0;
            foreach (var w in tweens) if (!w.dead && (object)w.target == target) { w.dead = true; n++; }
            tweens.RemoveAll(w => w.dead);
            return n;
        }

        // A tween of one value: takes its start value when it starts, or both ends at From().
        internal static Tweener Make<T>(Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            var w = new Tweener { target = target, duration = duration };
            T a = default, b = end;
            bool got = false;
            w.begin = () => { if (!got) { a = get(); got = true; } };
            w.from = () => { b = get(); a = end; got = true; set(a); };
            w.apply = f => set(lerp(a, b, f));
            tweens.Add(w);
            return w;
        }

        // a*(1-f)+b*f is exact at both ends
        internal static float Lerp(float a, float b, float f) => a * (1 - f) + b * f;
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float f) => new Vector3(Lerp(a.x, b.x, f), Lerp(a.y, b.y, f), Lerp(a.z, b.z, f));
        internal static Color Lerp(Color a, Color b, float f) => new Color(Lerp(a.r, b.r, f), Lerp(a.g, b.g, f), Lerp(a.b, b.b, f), Lerp(a.a, b.a, f));
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>
        /// Takes effect even on a tween that has already started, while DOTween ignores SetDelay
        /// once the tween has started.
        /// </summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            // Changes the loops even on a started tween, while DOTween ignores SetLoops once the
            // tween has started.
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        // Goes from the given value to the current one; the target jumps to the given value now.
        public static T From<T>(this T t) where T : Tweener { t.from(); return t; }
    }

    public static class ShortcutExtensions
    {
        static float Get(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
        static Vector3 Put(Vector3 v, int i, float x) { if (i == 0) v.x = x; else if (i == 1) v.y = x; else v.z = x; return v; }

        static Tweener Axis(Object o, Func<Vector3> get, Action<Vector3> set, int i, float end, float d, bool snapping = false)
            => DOTween.Make<float>(o, () => Get(get(), i), x => set(Put(get(), i, snapping ? MathF.Round(x) : x)), end, d, DOTween.Lerp);
        static Tweener V(Object o, Func<Vector3> get, Action<Vector3> set, Vector3 end, float d)
            => DOTween.Make(o, get, set, end, d, DOTween.Lerp);
        static Tweener C(Object o, Func<Color> get, Action<Color> set, Color end, float d)
            => DOTween.Make(o, get, set, end, d, DOTween.Lerp);
        static Tweener Fade(Object o, Func<Color> get, Action<Color> set, float end, float d)
            => DOTween.Make<float>(o, () => get().a, x => { var c = get(); c.a = x; set(c); }, end, d, DOTween.Lerp);

        static float Shortest(float d) { d %= 360; return d > 180 ? d - 360 : d <= -180 ? d + 360 : d; }

        static Tweener Rotate(Transform t, bool local, Vector3 end, float d, RotateMode mode)
        {
            Func<Quaternion> get = () => local ? t.localRotation : t.rotation;
            Action<Quaternion> set = q => { if (local) t.localRotation = q; else t.rotation = q; };
            if (mode == RotateMode.Fast) // each euler axis the shortest way
                return DOTween.Make(t, () => get().eulerAngles, v => set(Quaternion.Euler(v)), end, d,
                    (a, b, f) => f == 1 ? b : new Vector3(a.x + Shortest(b.x - a.x) * f, a.y + Shortest(b.y - a.y) * f, a.z + Shortest(b.z - a.z) * f));
            // AxisAdd: the start rotation turned by end*f, about world or local axes
            return DOTween.Make(t, get, set, default(Quaternion), d,
                (a, _, f) => mode == RotateMode.WorldAxisAdd ? Quaternion.Euler(end * f) * a : a * Quaternion.Euler(end * f));
        }

        public static Tweener DOMove(this Transform t, Vector3 end, float d) => V(t, () => t.position, v => t.position = v, end, d);
        public static Tweener DOMoveX(this Transform t, float end, float d) => Axis(t, () => t.position, v => t.position = v, 0, end, d);
        public static Tweener DOMoveY(this Transform t, float end, float d) => Axis(t, () => t.position, v => t.position = v, 1, end, d);
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float d) => V(t, () => t.localPosition, v => t.localPosition = v, end, d);
        public static Tweener DOLocalMoveY(this Transform t, float end, float d, bool snapping = false) => Axis(t, () => t.localPosition, v => t.localPosition = v, 1, end, d, snapping);
        public static Tweener DORotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast) => Rotate(t, false, end, d, mode);
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast) => Rotate(t, true, end, d, mode);
        public static Tweener DOScale(this Transform t, Vector3 end, float d) => V(t, () => t.localScale, v => t.localScale = v, end, d);
        public static Tweener DOScale(this Transform t, float end, float d) => t.DOScale(new Vector3(end, end, end), d);
        public static Tweener DOScaleX(this Transform t, float end, float d) => Axis(t, () => t.localScale, v => t.localScale = v, 0, end, d);
        public static Tweener DOScaleY(this Transform t, float end, float d) => Axis(t, () => t.localScale, v => t.localScale = v, 1, end, d);
        public static Tweener DOScaleZ(this Transform t, float end, float d) => Axis(t, () => t.localScale, v => t.localScale = v, 2, end, d);

        public static Tweener DOMove(this Rigidbody r, Vector3 end, float d) => V(r, () => r.position, v => r.position = v, end, d);
        public static Tweener DOMoveX(this Rigidbody r, float end, float d) => Axis(r, () => r.position, v => r.position = v, 0, end, d);
        public static Tweener DOMoveY(this Rigidbody r, float end, float d) => Axis(r, () => r.position, v => r.position = v, 1, end, d);

        public static Tweener DOFloat(this Material m, float end, string property, float d)
            => DOTween.Make<float>(m, () => m.GetFloat(property), x => m.SetFloat(property, x), end, d, DOTween.Lerp);

        public static Tweener DOFade(this SpriteRenderer s, float end, float d) => Fade(s, () => s.color, c => s.color = c, end, d);
        public static Tweener DOColor(this SpriteRenderer s, Color end, float d) => C(s, () => s.color, c => s.color = c, end, d);
        public static Tweener DOFade(this UnityEngine.UI.Image i, float end, float d) => Fade(i, () => i.color, c => i.color = c, end, d);
        public static Tweener DOColor(this UnityEngine.UI.Image i, Color end, float d) => C(i, () => i.color, c => i.color = c, end, d);

        // Kills the tweens of that target (Transform, Rigidbody, Image) without completing them.
        public static int DOKill(this Component target) => DOTween.Kill(target);
    }
}

namespace DG.Tweening.Core.Easing
{
    // Robert Penner's easing equations, as DOTween uses them (overshoot 1.70158, elastic period 0.3).
    internal static class EaseManager
    {
        const float PiOver2 = MathF.PI / 2, S = 1.70158f, P = 0.3f;

        internal static float Evaluate(Ease e, float x)
        {
            switch (e)
            {
                case Ease.Linear: return x;
                case Ease.InSine: return 1 - MathF.Cos(x * PiOver2);
                case Ease.OutSine: return MathF.Sin(x * PiOver2);
                case Ease.InOutSine: return -0.5f * (MathF.Cos(MathF.PI * x) - 1);
                case Ease.OutQuad: return -x * (x - 2);
                case Ease.InCubic: return x * x * x;
                case Ease.InBack: return x * x * ((S + 1) * x - S);
                case Ease.OutBack: x -= 1; return x * x * ((S + 1) * x + S) + 1;
                case Ease.InElastic:
                    if (x == 0 || x == 1) return x;
                    x -= 1; return -(MathF.Pow(2, 10 * x) * MathF.Sin((x - P / 4) * (2 * MathF.PI) / P));
                case Ease.OutElastic:
                    if (x == 0 || x == 1) return x;
                    return MathF.Pow(2, -10 * x) * MathF.Sin((x - P / 4) * (2 * MathF.PI) / P) + 1;
                case Ease.InBounce: return 1 - OutBounce(1 - x);
                default: return OutBounce(x);
            }
        }

        static float OutBounce(float x)
        {
            if (x < 1 / 2.75f) return 7.5625f * x * x;
            if (x < 2 / 2.75f) { x -= 1.5f / 2.75f; return 7.5625f * x * x + 0.75f; }
            if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; return 7.5625f * x * x + 0.9375f; }
            x -= 2.625f / 2.75f; return 7.5625f * x * x + 0.984375f;
        }
    }
}
