// Stand-in for the Unity engine (headless): the player's core (object registry, messages, Inspector fill, cloning, destroy, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

#pragma warning disable SYSLIB0050 // Unity's serialization rules are read from the [Serializable]/[NonSerialized] flags

namespace UnityEngine
{
    internal static class Engine
    {
        internal const int Outside = 0, Updating = 1, Coroutines = 2, Late = 3, EndOfFrame = 4;

        internal sealed class InvokeCall
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        private static readonly List<KeyValuePair<double, Object>> destroys = new List<KeyValuePair<double, Object>>();
        internal static int building;
        internal static int phase;
        private static long serial;

        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static long NextId() => Interlocked.Increment(ref serial);

        internal static object New(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
        }

        // ---- messages ----

        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            lock (methods)
            {
                if (methods.TryGetValue(key, out MethodInfo cached)) return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(All))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc)
                    {
                        found = m;
                        break;
                    }
                }
            }
            lock (methods) methods[key] = found;
            return found;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                for (int i = 0; i < ps.Length; i++) args[i] = Convert(args[i], ps[i].ParameterType);
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
        }

        internal static object Convert(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            if (t.IsEnum) return v is string s ? Enum.Parse(t, s, true) : Enum.ToObject(t, v);
            if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(t)) return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
            return v;
        }

        // Sends a message by name (private and base-class methods included); false when there is no receiver.
        internal static bool Send(object target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return false;
            object r = Call(target, m, args);
            if (r is IEnumerator e && target is MonoBehaviour mb && mb.isActiveAndEnabled) mb.StartCoroutine(e);
            return true;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
            Debug.LogError(e);
            lock (HeadlessPlayer.exceptions) HeadlessPlayer.exceptions.Add(e);
        }

        // ---- activation ----

        // Brings Awake/OnEnable/OnDisable of the hierarchy in line with activeInHierarchy; the Inspector's part of the
        // objects that become active runs first for all of them, as scene data is in place before any Awake.
        internal static void Sync(GameObject go)
        {
            if (go.template || go.destroyed) return;
            if (go.activeInHierarchy) FillTree(go);
            SyncTree(go);
        }

        private static void SyncTree(GameObject go)
        {
            foreach (Component c in go.comps.ToArray()) SyncComponent(c);
            foreach (Transform t in go.transform.children.ToArray()) SyncTree(t.gameObject);
        }

        private static void FillTree(GameObject go)
        {
            if (!go.activeSelfFlag) return;
            foreach (Component c in go.comps.ToArray())
            {
                if (!c.filled && !c.destroyed && !(c is Transform)) Fill(c);
            }
            foreach (Transform t in go.transform.children.ToArray()) FillTree(t.gameObject);
        }

        internal static void SyncComponent(Component c)
        {
            GameObject go = c.go;
            if (c.destroyed || go == null || go.template || c is Transform) return;
            bool active = go.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                if (!c.filled) Fill(c);
                Send(c, "Awake");
                if (c.destroyed) return;
                active = go.activeInHierarchy;
            }
            bool want = active && c.Enabled;
            if (want && !c.live)
            {
                c.live = true;
                Send(c, "OnEnable");
            }
            else if (!want && c.live)
            {
                c.live = false;
                Send(c, "OnDisable");
            }
            if (!active && c is MonoBehaviour mb) StopCoroutines(mb);
        }

        // ---- the Inspector's part ----

        private static readonly Dictionary<Type, List<FieldInfo>> serialized = new Dictionary<Type, List<FieldInfo>>();

        internal static List<FieldInfo> SerializedFields(Type type)
        {
            if (serialized.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(All))
                {
                    // Unity still serializes fields marked HideInInspector and only hides them in
                    // the Inspector, but this stub leaves them out of the list, so Fill never sets
                    // them.
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(HideInInspector), true)) continue;
                    if ((f.IsPublic && (f.Attributes & FieldAttributes.NotSerialized) == 0) || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
                }
            }
            serialized[type] = list;
            return list;
        }

        private static bool Addable(Type t)
        {
            if (t == typeof(Transform) || t == typeof(RectTransform)) return true;
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters && !typeof(Transform).IsAssignableFrom(t)
                && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
        }

        /// <summary>
        /// Unity leaves an unassigned GameObject or component reference null. This stub instead
        /// fills each serialized field of such a type that is still null with a child object named
        /// after the field. It creates that child when none is found, and it adds the component
        /// when the child lacks it. The field stays null only when its name is in keptNull, or when
        /// a non-bare component of that type is on the object or one of its ancestors.
        /// </summary>
        private static void Fill(Component c)
        {
            c.filled = true;
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                Type ft = f.FieldType;
                if (ft != typeof(GameObject) && !Addable(ft)) continue;
                if (f.GetValue(c) != null || (c.keptNull != null && c.keptNull.Contains(f.Name))) continue;
                bool bare = ft == typeof(GameObject) || ft == typeof(Transform) || ft == typeof(RectTransform);
                if (!bare && OnAncestor(c.go, ft)) continue;
                Transform child = c.go.transform.Find(f.Name);
                if (child == null)
                {
                    GameObject g = new GameObject(f.Name);
                    g.transform.SetParent(c.go.transform, false);
                    child = g.transform;
                }
                object value = ft == typeof(GameObject) ? child.gameObject : bare ? (object)child : child.gameObject.GetComponent(ft) ?? child.gameObject.AddComponent(ft);
                f.SetValue(c, value);
            }
        }

        private static bool OnAncestor(GameObject go, Type t)
        {
            for (Transform a = go.transform; a != null; a = a.parentRaw)
            {
                if (a.gameObject.GetComponent(t) != null) return true;
            }
            return false;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if ((object)src == null)
            {
                Object copy = (Object)New(original.GetType());
                CopyFields(original, copy, typeof(Object), map);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject)
                {
                    Send(copy, "Awake");
                    Send(copy, "OnEnable");
                }
                return copy;
            }
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(src, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var p in pairs)
            {
                CopyFields(p.Key, p.Value, typeof(Component), map);
                p.Value.keptNull = p.Key.keptNull;
            }
            if (parent != null)
            {
                if (worldPositionStays) root.transform.position = src.transform.position;
                root.transform.SetParent(parent, worldPositionStays);
            }
            else if (src.transform.parent != null)
            {
                root.transform.position = src.transform.position;
            }
            Resources.BindPersistent(pairs);
            Sync(root);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject g = new GameObject(src.name);
            g.activeSelfFlag = src.activeSelfFlag;
            g.transform.CopyLayout(src.transform);
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (Component c in src.comps)
            {
                if (c is Transform) continue;
                Component d = (Component)New(c.GetType());
                d.go = g;
                g.comps.Add(d);
                if (!g.template) components.Add(d);
                map[c] = d;
                pairs.Add(new KeyValuePair<Component, Component>(c, d));
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cg = CloneTree(child.gameObject, map, pairs);
                cg.transform.parentRaw = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        private static void CopyFields(object src, object dst, Type stop, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(All))
                {
                    if (f.IsLiteral) continue;
                    // Every instance field is copied here, private and non-serialized ones
                    // included. Unity's Instantiate copies only serialized data, so other fields
                    // keep what the new object's constructor and field initializers give.
                    f.SetValue(dst, CopyValue(f.GetValue(src), f.GetValue(dst), map));
                }
            }
        }

        private static object CopyValue(object v, object fresh, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate || v is Type || v is MemberInfo) return v;
            if (map.TryGetValue(v, out object seen)) return seen;
            if (v is Array a)
            {
                Array c = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = c;
                for (int i = 0; i < a.Length; i++) c.SetValue(CopyValue(a.GetValue(i), null, map), i);
                return c;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                map[v] = l;
                foreach (object e in (IList)v) l.Add(CopyValue(e, null, map));
                return l;
            }
            if (IsUnityEvent(t) || ((t.Attributes & TypeAttributes.Serializable) != 0 && !(t.Namespace ?? "").StartsWith("System")))
            {
                object c = New(t);
                map[v] = c;
                CopyFields(v, c, typeof(object), map);
                return c;
            }
            return fresh ?? v;
        }

        private static bool IsUnityEvent(Type t)
        {
            for (; t != null; t = t.BaseType)
            {
                if (t.Namespace == "UnityEngine.Events") return true;
            }
            return false;
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object o, float delay) => destroys.Add(new KeyValuePair<double, Object>(Time.timeAsDouble + delay, o));

        internal static void RunDestroys(bool all)
        {
            foreach (var d in destroys.ToArray())
            {
                if (all || d.Key <= Time.timeAsDouble + 1e-6)
                {
                    destroys.Remove(d);
                    DestroyNow(d.Value);
                }
            }
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            if (o is GameObject go)
            {
                go.dying = true;
                Sync(go);
                var all = new List<GameObject>();
                Hierarchy(go, all);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.comps.ToArray())
                    {
                        if (c.awoken && !c.destroyed && !(c is Transform)) Send(c, "OnDestroy");
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parentRaw?.children.Remove(go.transform);
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (o is Component c)
            {
                if (c.live)
                {
                    c.live = false;
                    Send(c, "OnDisable");
                }
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.go?.comps.Remove(c);
            }
            else
            {
                if (o is ScriptableObject)
                {
                    Send(o, "OnDisable");
                    Send(o, "OnDestroy");
                }
                o.destroyed = true;
            }
        }

        internal static void Hierarchy(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform t in go.transform.children) Hierarchy(t.gameObject, list);
        }

        // ---- queries ----

        internal static List<Object> FindAll(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject g in objects)
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) list.Add(g);
                foreach (Component c in g.comps)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
                }
            }
            return list;
        }

        internal static string PathOf(GameObject g)
        {
            string path = g.name;
            for (Transform p = g.transform.parentRaw; p != null; p = p.parentRaw) path = p.gameObject.name + "/" + path;
            return path;
        }

        // Active object by name or path suffix ("A/B"; a leading '/' anchors at a root); the most recently created first.
        internal static GameObject FindActive(string pathOrName)
        {
            if (string.IsNullOrEmpty(pathOrName)) return null;
            bool anchored = pathOrName.StartsWith("/");
            string[] parts = pathOrName.Trim('/').Split('/');
            for (int i = objects.Count - 1; i >= 0; i--)
            {
                GameObject g = objects[i];
                if (g.destroyed || !g.activeInHierarchy) continue;
                Transform t = g.transform;
                int k = parts.Length - 1;
                while (k >= 0 && t != null && t.gameObject.name == parts[k])
                {
                    t = t.parentRaw;
                    k--;
                }
                if (k < 0 && (!anchored || t == null)) return g;
            }
            return null;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)owner) c.done = true;
            }
        }

        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    co.done = true;
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = y;
                co.waitFrame = Time.frameCount;
                co.waitPhase = phase;
                if (y is WaitForSeconds w) co.until = Time.timeAsDouble + w.seconds;
                return;
            }
        }

        private static bool Ready(Coroutine co)
        {
            object y = co.wait;
            if (y is WaitForEndOfFrame) return phase == EndOfFrame && (Time.frameCount > co.waitFrame || co.waitPhase < EndOfFrame);
            if (phase == EndOfFrame || Time.frameCount <= co.waitFrame) return false;
            switch (y)
            {
                case WaitForSeconds _: return Time.timeAsDouble >= co.until - 1e-6;
                case Coroutine c: return c.done;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                default: return true;
            }
        }

        internal static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                MonoBehaviour o = co.owner;
                if (o.destroyed || o.go == null || !o.go.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                bool ready;
                try
                {
                    ready = Ready(co);
                }
                catch (Exception e)
                {
                    Report(e);
                    co.done = true;
                    continue;
                }
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.ToArray())
            {
                if (call.owner.destroyed)
                {
                    invokes.Remove(call);
                    continue;
                }
                if (Time.timeAsDouble + 1e-6 < call.due || !invokes.Contains(call)) continue;
                if (call.rate > 0f) call.due += call.rate;
                else invokes.Remove(call);
                Send(call.owner, call.method);
            }
        }

        // ---- reset ----

        internal static void DestroyAll()
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.transform.parentRaw == null) DestroyNow(g);
            }
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
        }
    }
}
