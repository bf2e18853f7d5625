// Stand-in for iTween (headless): hash-driven tweens advanced with the engine's frames; callbacks by SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.UI;

public static class iTween
{
    /// <summary>
    /// Only four of iTween's ease types exist here; a missing easetype, or a string that names none
    /// of these, eases out exponentially as 1 - 2^(-10x), which matches iTween's default
    /// easeOutExpo.
    /// </summary>
    public enum EaseType { linear, easeOutBounce, easeInOutExpo, easeOutElastic }
    /// <summary>
    /// Only loop is offered; any other looptype value, such as iTween's pingPong, leaves the tween
    /// playing once.
    /// </summary>
    public enum LoopType { loop }
    public enum NamedValueColor { _Color }

    // The hash seen with case-insensitive keys; unknown keys are simply never read.
    class Args
    {
        readonly Dictionary<string, object> d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public Args(Hashtable h)
        {
            if (h != null) foreach (DictionaryEntry e in h) d[e.Key.ToString()] = e.Value;
        }

        public object this[string k] { get { object v; return d.TryGetValue(k, out v) ? v : null; } }
        public float F(string k, float def) { return this[k] == null ? def : Convert.ToSingle(this[k], CultureInfo.InvariantCulture); }
        public bool B(string k, bool def) { return this[k] == null ? def : Convert.ToBoolean(this[k], CultureInfo.InvariantCulture); }

        // The Vector3 under key, else dflt with any "x"/"y"/"z" given.
        public Vector3 V(string key, Vector3 dflt)
        {
            if (this[key] is Vector3) return (Vector3)this[key];
            return new Vector3(F("x", dflt.x), F("y", dflt.y), F("z", dflt.z));
        }
    }

    class Tween
    {
        public GameObject go;
        public string kind;
        public Args args;
        public float time, delay, elapsed;
        public bool loop, punch, started, done;
        public Func<Func<float, object>> begin;
        public Func<float, object> apply;
    }

    static readonly List<Tween> live = new List<Tween>();
    static readonly Action updater = Update;
    static int lastFrame;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable hash)
    {
        var a = new Args(hash);
        Transform tr = target.transform;
        bool local = a.B("islocal", false);
        Add(target, "move", a, false, () =>
        {
            Vector3 s = local ? tr.localPosition : tr.position;
            var pts = new List<Vector3>();
            if (a["path"] is Vector3[]) pts.AddRange((Vector3[])a["path"]);
            else if (a["path"] is Transform[]) foreach (Transform t in (Transform[])a["path"]) pts.Add(local ? t.localPosition : t.position);
            if (pts.Count == 0) pts.Add(a["position"] is Transform ? ((Transform)a["position"]).position : a.V("position", s));
            if (pts.Count == 1 || a.B("movetopath", true)) pts.Insert(0, s);
            return p =>
            {
                Vector3 v = p >= 1f ? pts[pts.Count - 1] : OnPath(pts, p);
                if (local) tr.localPosition = v; else tr.position = v;
                return null;
            };
        });
    }

    public static void ValueTo(GameObject target, Hashtable hash)
    {
        var a = new Args(hash);
        float from = a.F("from", 0f), to = a.F("to", 0f);
        Add(target, "value", a, false, () => p => p >= 1f ? to : from + (to - from) * p);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    public static void ScaleTo(GameObject target, Hashtable hash)
    {
        var a = new Args(hash);
        Transform tr = target.transform;
        Add(target, "scale", a, false, () => To(tr.localScale, a.V("scale", tr.localScale), v => tr.localScale = v));
    }

    // Jumps to the given scale at once, then tweens back to the scale the object had.
    public static void ScaleFrom(GameObject target, Hashtable hash)
    {
        var a = new Args(hash);
        Transform tr = target.transform;
        Vector3 original = tr.localScale;
        tr.localScale = a.V("scale", original);
        Add(target, "scale", a, false, () => To(tr.localScale, original, v => tr.localScale = v));
    }

    public static void FadeTo(GameObject target, Hashtable hash)
    {
        var a = new Args(hash);
        float alpha = a["alpha"] != null ? a.F("alpha", 1f) : a.F("amount", 0f);
        Colors(target, a, c => new Color(c.r, c.g, c.b, alpha));
    }

    public static void ColorTo(GameObject target, Hashtable hash)
    {
        var a = new Args(hash);
        Colors(target, a, c => a["color"] is Color ? (Color)a["color"] : c);
    }

    // Shakes around the current rotation and settles back on it.
    public static void PunchRotation(GameObject target, Hashtable hash)
    {
        var a = new Args(hash);
        Transform tr = target.transform;
        Vector3 amount = a.V("amount", Vector3.zero);
        Add(target, "punch", a, true, () =>
        {
            Vector3 s = tr.localEulerAngles;
            return x =>
            {
                float k = x >= 1f ? 0f : (1f - x) * (float)Math.Sin(x * Math.PI * 6);
                tr.localEulerAngles = new Vector3(s.x + amount.x * k, s.y + amount.y * k, s.z + amount.z * k);
                return null;
            };
        });
    }

    public static void RotateAdd(GameObject target, Hashtable hash)
    {
        var a = new Args(hash);
        Transform tr = target.transform;
        Vector3 amount = a.V("amount", Vector3.zero);
        Add(target, "rotate", a, false, () =>
        {
            Vector3 s = tr.localEulerAngles;
            return To(s, new Vector3(s.x + amount.x, s.y + amount.y, s.z + amount.z), v => tr.localEulerAngles = v);
        });
    }

    public static void RotateTo(GameObject target, Hashtable hash)
    {
        var a = new Args(hash);
        Transform tr = target.transform;
        bool local = a.B("islocal", false);
        Add(target, "rotate", a, false, () =>
        {
            Vector3 s = local ? tr.localEulerAngles : tr.eulerAngles;
            return To(s, a.V("rotation", s), v => { if (local) tr.localEulerAngles = v; else tr.eulerAngles = v; });
        });
    }

    // Catmull-Rom through the points, perSegment points per segment, ending on the last point.
    public static List<Vector3> GetSmoothPoints(Vector3[] pts, int perSegment)
    {
        var list = new List<Vector3>();
        if (pts == null || pts.Length == 0) return list;
        for (int i = 0; i < pts.Length - 1; i++)
            for (int k = 0; k < perSegment; k++) list.Add(CatmullRom(pts, i, k / (float)perSegment));
        list.Add(pts[pts.Length - 1]);
        return list;
    }

    static void Colors(GameObject target, Args a, Func<Color, Color> end)
    {
        Add(target, "color", a, false, () =>
        {
            // Colors are tweened on UI Graphic components only, whereas iTween's ColorTo and
            // FadeTo change renderer materials, lights and legacy GUI elements; an object without
            // a Graphic keeps its look here.
            Graphic[] gs = a.B("includechildren", true) ? target.transform.GetComponentsInChildren<Graphic>() : new[] { target.GetComponent<Graphic>() };
            var s = new Color[gs.Length];
            var e = new Color[gs.Length];
            for (int i = 0; i < gs.Length; i++) if (gs[i] != null) { s[i] = gs[i].color; e[i] = end(s[i]); }
            return p =>
            {
                for (int i = 0; i < gs.Length; i++)
                    if (gs[i] != null) gs[i].color = p >= 1f ? e[i] : new Color(Lerp(s[i].r, e[i].r, p), Lerp(s[i].g, e[i].g, p), Lerp(s[i].b, e[i].b, p), Lerp(s[i].a, e[i].a, p));
                return null;
            };
        });
    }

    static Func<float, object> To(Vector3 s, Vector3 e, Action<Vector3> set)
    {
        return p => { set(p >= 1f ? e : new Vector3(Lerp(s.x, e.x, p), Lerp(s.y, e.y, p), Lerp(s.z, e.z, p))); return null; };
    }

    static float Lerp(float a, float b, float p) { return a + (b - a) * p; }

    static Vector3 OnPath(List<Vector3> pts, float p)
    {
        int n = pts.Count - 1;
        if (n == 1) return new Vector3(Lerp(pts[0].x, pts[1].x, p), Lerp(pts[0].y, pts[1].y, p), Lerp(pts[0].z, pts[1].z, p));
        int i = Math.Min((int)(p * n), n - 1);
        return CatmullRom(pts.ToArray(), i, p * n - i);
    }

    static Vector3 CatmullRom(Vector3[] p, int i, float t)
    {
        Vector3 a = p[Math.Max(i - 1, 0)], b = p[i], c = p[Math.Min(i + 1, p.Length - 1)], d = p[Math.Min(i + 2, p.Length - 1)];
        return new Vector3(CatmullRomAxis(a.x, b.x, c.x, d.x, t), CatmullRomAxis(a.y, b.y, c.y, d.y, t), CatmullRomAxis(a.z, b.z, c.z, d.z, t));
    }

    static float CatmullRomAxis(float a, float b, float c, float d, float t)
    {
        return 0.5f * (2 * b + (c - a) * t + (2 * a - 5 * b + 4 * c - d) * t * t + (3 * b - a - 3 * c + d) * t * t * t);
    }

    static float Ease(object type, float x)
    {
        EaseType e;
        if (type is EaseType) e = (EaseType)type;
        else if (type == null || !Enum.TryParse(type.ToString(), true, out e)) return x >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * x);
        switch (e)
        {
            case EaseType.linear: return x;
            case EaseType.easeOutBounce: return DG.Tweening.Eases.Bounce(x);
            case EaseType.easeInOutExpo:
                if (x <= 0f || x >= 1f) return x <= 0f ? 0f : 1f;
                return x < 0.5f ? (float)Math.Pow(2, 20 * x - 10) / 2 : (2 - (float)Math.Pow(2, -20 * x + 10)) / 2;
            default:
                if (x <= 0f || x >= 1f) return x <= 0f ? 0f : 1f;
                return (float)(Math.Pow(2, -10 * x) * Math.Sin((x * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
        }
    }

    // After HeadlessPlayer.Reset() (the frame count restarts, or the list was cleared) the old world's tweens go.
    static void Guard()
    {
        bool listed = HeadlessPlayer.tweens.Contains(updater);
        if (!listed || Time.frameCount < lastFrame) live.Clear();
        if (!listed) HeadlessPlayer.tweens.Add(updater);
        lastFrame = Time.frameCount;
    }

    static void Add(GameObject go, string kind, Args a, bool punch, Func<Func<float, object>> begin)
    {
        Guard();
        // A new tween replaces a running one of the same kind on the same object.
        if (kind != "value") foreach (Tween t in live) if (t.go == go && t.kind == kind) t.done = true;
        object loop = a["looptype"];
        // The duration comes from time alone, 1 s when it is absent. A speed key, which iTween
        // turns into a duration, is never read here, and neither is ignoretimescale, since steps
        // always use Time.deltaTime.
        live.Add(new Tween
        {
            go = go, kind = kind, args = a, punch = punch, begin = begin,
            time = a.F("time", 1f), delay = a.F("delay", 0f), loop = loop != null && loop.ToString() == "loop"
        });
    }

    static void Update()
    {
        Guard();
        float dt = Time.deltaTime;
        List<Exception> errors = null;
        foreach (Tween t in live.ToArray())
        {
            try { Step(t, dt); }
            catch (Exception e) { t.done = true; (errors = errors ?? new List<Exception>()).Add(e); }
        }
        live.RemoveAll(t => t.done);
        if (errors != null) ExceptionDispatchInfo.Capture(errors.Count == 1 ? errors[0] : new AggregateException(errors)).Throw();
    }

    static void Step(Tween t, float dt)
    {
        if (t.done) return;
        if (t.go == null) { t.done = true; return; }
        if (!t.go.activeInHierarchy) return;
        t.elapsed += dt;
        if (t.elapsed < t.delay) return;
        if (!t.started)
        {
            t.started = true;
            t.apply = t.begin();
            Send(t, "onstart", t.args["onstartparams"]);
        }
        float x = t.time > 0f ? (t.elapsed - t.delay) / t.time : 1f;
        if (t.loop && x >= 1f) x -= (float)Math.Floor(x);
        bool end = x >= 1f;
        object value = t.apply(end ? 1f : t.punch ? x : Ease(t.args["easetype"], x));
        Send(t, "onupdate", t.kind == "value" ? value : t.args["onupdateparams"]);
        if (end)
        {
            t.done = true;
            Send(t, "oncomplete", t.args["oncompleteparams"]);
        }
    }

    // SendMessage semantics: no name or a destroyed target does nothing; the engine ignores missing receivers.
    static void Send(Tween t, string key, object param)
    {
        string method = t.args[key] as string;
        if (string.IsNullOrEmpty(method)) return;
        GameObject target = t.args[key + "target"] as GameObject ?? t.go;
        if (target == null) return;
        target.SendMessage(method, param);
    }
}
