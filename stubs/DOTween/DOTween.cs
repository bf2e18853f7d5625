// Stand-in for DOTween (headless): tweens advance with the engine's frames through HeadlessPlayer.tweens.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InSine, OutSine, InCubic, OutCubic, OutQuart, OutBack, OutBounce }
    /// <summary>
    /// DOTween also has Restart and Yoyo. With only Incremental here, every SetLoops call makes
    /// each loop continue from where the last one ended.
    /// </summary>
    public enum LoopType { Incremental }
    public enum PathType { Linear }
    public enum PathMode { Full3D }
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal float delay, duration, elapsed;
        internal int loops = 1;
        internal bool incremental, started, done, nested;
        internal Ease? ease;
        internal TweenCallback onComplete;
        internal UnityEngine.Object target;

        internal virtual float Length { get { return delay + duration * Math.Max(loops, 1); } }

        internal abstract void Begin();
        internal abstract void Apply(float progress);

        // Advances by dt; returns true once finished (completed or killed).
        internal virtual bool Step(float dt)
        {
            if (done) return true;
            if (!ReferenceEquals(target, null) && target == null) return done = true;
            elapsed += dt;
            if (elapsed < delay) return false;
            if (!started) { started = true; Begin(); }
            float t = elapsed - delay;
            int loop = duration > 0 ? (int)(t / duration) : int.MaxValue;
            float frac = duration > 0 ? t / duration - loop : 1f;
            bool end = (loops >= 0 || duration <= 0) && loop >= Math.Max(loops, 1);
            if (end) { loop = Math.Max(loops, 1) - 1; frac = 1f; }
            Apply((incremental ? loop : 0) + (frac >= 1f ? 1f : Eases.Eval(ease, frac)));
            if (end) Complete();
            return done;
        }

        internal void Complete()
        {
            done = true;
            if (onComplete != null) onComplete();
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> begin;
        Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            DOTween.Add(this);
        }

        internal override void Begin() { apply = begin(); }
        internal override void Apply(float progress) { apply(progress); }
    }

    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> children = new List<KeyValuePair<float, Tween>>();
        float end;

        internal Sequence() { DOTween.Add(this); }

        public Sequence Append(Tween t) { return Insert(end, t); }

        public Sequence Insert(float atPosition, Tween t)
        {
            // Like DOTween, a sequence that already started takes no more children; the tween runs on its own.
            if (started || done || t == null) return this;
            t.nested = true;
            children.Add(new KeyValuePair<float, Tween>(atPosition, t));
            end = Math.Max(end, atPosition + t.Length);
            return this;
        }

        internal override float Length { get { return delay + end; } }
        internal override void Begin() { }
        internal override void Apply(float progress) { }

        /// <summary>
        /// Unlike a DOTween Sequence, this one ignores SetLoops and SetEase: Length and Step use
        /// only its children's times, so it plays once, linearly.
        /// </summary>
        internal override bool Step(float dt)
        {
            if (done) return true;
            elapsed += dt;
            if (elapsed < delay) return false;
            started = true;
            float t = elapsed - delay;
            foreach (var c in children.ToArray())
            {
                float ahead = t - c.Key - c.Value.elapsed;
                if (t >= c.Key && ahead > 0 && !c.Value.done) c.Value.Step(ahead);
            }
            if (t >= end && children.TrueForAll(c => c.Value.done)) Complete();
            return done;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> live = new List<Tween>();
        static readonly Action updater = Update;
        static int lastFrame;

        internal static void Add(Tween t)
        {
            Guard();
            live.Add(t);
        }

        // After HeadlessPlayer.Reset() (the frame count restarts, or the list was cleared) the old world's tweens go.
        static void Guard()
        {
            bool listed = HeadlessPlayer.tweens.Contains(updater);
            if (!listed || Time.frameCount < lastFrame) live.Clear();
            if (!listed) HeadlessPlayer.tweens.Add(updater);
            lastFrame = Time.frameCount;
        }

        static void Update()
        {
            Guard();
            float dt = Time.deltaTime;
            List<Exception> errors = null;
            foreach (var t in live.ToArray())
            {
                if (t.nested || t.done) continue;
                // DOTween's safe mode logs an exception from a tween callback and carries on. Here
                // the other tweens still step, then the error is rethrown from the frame's update.
                try { t.Step(dt); }
                catch (Exception e) { (errors = errors ?? new List<Exception>()).Add(e); }
            }
            live.RemoveAll(t => t.nested || t.done);
            if (errors != null) ExceptionDispatchInfo.Capture(errors.Count == 1 ? errors[0] : new AggregateException(errors)).Throw();
        }

        public static Sequence Sequence() { return new Sequence(); }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                int start = getter();
                return p => setter(p == 1f ? endValue : (int)Math.Round(start + (endValue - start) * (double)p));
            });
        }
    }

    static class Eases
    {
        public static float Eval(Ease? ease, float t)
        {
            switch (ease)
            {
                case null: return 1 - (1 - t) * (1 - t);
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.OutQuart: return 1 - (1 - t) * (1 - t) * (1 - t) * (1 - t);
                case Ease.OutBack:
                    float u = t - 1;
                    return 1 + 2.70158f * u * u * u + 1.70158f * u * u;
                default: return Bounce(t);
            }
        }

        public static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.incremental = loopType == LoopType.Incremental;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float p) { return p == 1f ? b : a + (b - a) * p; }
        static Vector3 Lerp(Vector3 a, Vector3 b, float p) { return new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p)); }

        static Tweener Float(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float end)
        {
            return new Tweener(target, duration, () => { float s = get(); return p => set(Lerp(s, end, p)); });
        }

        static Tweener Vector(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            return new Tweener(target, duration, () => { Vector3 s = get(), e = end(s); return p => set(Lerp(s, e, p)); });
        }

        static Color WithAlpha(Color c, float a) { return new Color(c.r, c.g, c.b, a); }
        static float Snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Float(target, duration, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return Float(target, duration, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, duration, () => target.alpha, a => target.alpha = a, endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, () => target.localScale, v => target.localScale = v, s => endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, () => target.position, v => target.position = v, s => endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, duration, () => target.localPosition,
                v => target.localPosition = new Vector3(Snap(v.x, snapping), Snap(v.y, snapping), Snap(v.z, snapping)), s => endValue);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Float(target, duration, () => target.localPosition.x,
                x => { Vector3 v = target.localPosition; target.localPosition = new Vector3(x, v.y, v.z); }, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, duration, () => target.localPosition.y,
                y => { Vector3 v = target.localPosition; target.localPosition = new Vector3(v.x, Snap(y, snapping), v.z); }, endValue);
        }

        // Fast: each axis turns the short way round (the engine keeps angles in [0, 360)).
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 e = endValue, now = target.eulerAngles;
                Vector3 s = new Vector3(e.x - Turn(e.x - now.x), e.y - Turn(e.y - now.y), e.z - Turn(e.z - now.z));
                return p => target.eulerAngles = Lerp(s, e, p);
            });
        }

        static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }
        static float Turn(float d) { d = Wrap(d); return d > 180f ? d - 360f : d; }

        // Moves from the current position through the waypoints at constant speed, straight along each segment.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return new Tweener(target, duration, () =>
            {
                var pts = new List<Vector3> { target.position };
                pts.AddRange(path);
                var len = new float[pts.Count];
                for (int i = 1; i < pts.Count; i++) len[i] = len[i - 1] + Distance(pts[i - 1], pts[i]);
                return p =>
                {
                    float d = p * len[len.Length - 1];
                    int i = 1;
                    while (i < pts.Count - 1 && len[i] < d) i++;
                    float seg = len[i] - len[i - 1];
                    target.position = p >= 1f ? pts[pts.Count - 1] : Lerp(pts[i - 1], pts[i], seg > 0 ? (d - len[i - 1]) / seg : 1f);
                };
            });
        }

        static float Distance(Vector3 a, Vector3 b)
        {
            float x = b.x - a.x, y = b.y - a.y, z = b.z - a.z;
            return (float)Math.Sqrt(x * x + y * y + z * z);
        }
    }
}
