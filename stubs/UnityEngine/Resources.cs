// Stand-in for the Unity engine (headless): Resources.Load from the build output's Resources/ folder (JSON assets, prefab files, art placeholders).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using LitJson;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Resources
    {
        private sealed class Persistent
        {
            internal string[] specs;
            internal readonly List<UnityAction> bound = new List<UnityAction>();
        }

        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static readonly ConditionalWeakTable<Component, Persistent> persistent = new ConditionalWeakTable<Component, Persistent>();
        private static readonly string[] Namespaces = { "", "UnityEngine.", "UnityEngine.UI.", "TMPro." };

        private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + "|" + path;
            if (cache.TryGetValue(key, out Object cached) && cached != null) return cached;
            Object o = null;
            try
            {
                o = LoadNew(path, type);
            }
            catch (Exception e)
            {
                Debug.LogError("Resources.Load(\"" + path + "\"): " + e.Message);
            }
            if ((object)o != null) cache[key] = o;
            return o;
        }

        internal static void Clear()
        {
            cache.Clear();
            templates.Clear();
        }

        private static Object LoadNew(string path, Type type)
        {
            // A request typed as Object is answered only from prefab files, so Load(path) without
            // a type never finds a JSON asset or an image, where Unity returns whatever asset lies
            // at the path.
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                string file = templates.ContainsKey(path) ? "" : Locate(path + ".prefab");
                if (file != null)
                {
                    if (!templates.TryGetValue(path, out GameObject go) || go == null) templates[path] = go = LoadPrefab(path, file);
                    return type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
                }
                // A missing prefab logs a warning before giving null, where Unity returns null
                // without a log.
                Debug.LogWarning("Resources: no prefab " + path);
                return null;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string file = Locate(path + ".json");
                if (file == null)
                {
                    Debug.LogWarning("Resources: no asset " + path + ".json");
                    return null;
                }
                ScriptableObject so = (ScriptableObject)Engine.New(type);
                so.name = Path.GetFileName(path);
                Fill(so, JsonMapper.ToObject(File.ReadAllText(file)), null);
                Engine.Send(so, "Awake");
                Engine.Send(so, "OnEnable");
                return so;
            }
            return Art(path, type);
        }

        private static Object Art(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Sprite))
            {
                // Without a .png or .jpg file this still returns a 2×2 texture or a sprite over
                // it, where Unity returns null for a path with no asset.
                Texture2D tex = new Texture2D(2, 2);
                tex.name = name;
                string file = Locate(path + ".png") ?? Locate(path + ".jpg");
                if (file != null) tex.LoadImage(File.ReadAllBytes(file));
                if (type != typeof(Sprite)) return tex;
                Sprite s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                s.name = name;
                return s;
            }
            if (type == typeof(Material) || type == typeof(AudioClip) || type == typeof(AnimationClip))
            {
                // These are made empty and named after the path with no file behind them, so they
                // never come back null, where Unity returns null when no such asset exists.
                Object o = (Object)Activator.CreateInstance(type);
                o.name = name;
                return o;
            }
            return null;
        }

        // Finds a file under Resources/, ignoring the case of the path (as Unity does).
        private static string Locate(string relative)
        {
            string exact = Path.Combine(Root, relative);
            if (File.Exists(exact)) return exact;
            string dir = Root;
            string[] parts = relative.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir)) return null;
                string found = null;
                IEnumerable<string> entries = i == parts.Length - 1 ? Directory.EnumerateFiles(dir) : Directory.EnumerateDirectories(dir);
                foreach (string e in entries)
                {
                    if (string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase)) found = e;
                }
                if (found == null) return null;
                dir = found;
            }
            return dir;
        }

        // ---- prefab files ----

        private static GameObject LoadPrefab(string path, string file)
        {
            JsonData json = JsonMapper.ToObject(File.ReadAllText(file));
            var sets = new List<KeyValuePair<object, JsonData>>();
            GameObject root;
            Engine.building++;
            try
            {
                root = Build(json, Path.GetFileName(path), sets);
                foreach (var s in sets) Fill(s.Key, s.Value, root);
            }
            finally
            {
                Engine.building--;
            }
            return root;
        }

        private static GameObject Build(JsonData j, string name, List<KeyValuePair<object, JsonData>> sets)
        {
            GameObject go = new GameObject(j.ContainsKey("name") ? (string)j["name"] : name);
            if (j.ContainsKey("active")) go.activeSelfFlag = (bool)j["active"];
            if (j.ContainsKey("components") && j["components"] != null)
            {
                JsonData cs = j["components"];
                foreach (string typeName in cs.Keys)
                {
                    Type t = FindType(typeName);
                    if (t == null || !typeof(Component).IsAssignableFrom(t))
                    {
                        Debug.LogWarning("Resources: unknown component type " + typeName);
                        continue;
                    }
                    Component c = go.GetComponent(t) ?? go.AddComponent(t);
                    if (cs[typeName] != null) sets.Add(new KeyValuePair<object, JsonData>(c, cs[typeName]));
                }
            }
            if (j.ContainsKey("children") && j["children"] != null)
            {
                JsonData ch = j["children"];
                foreach (string childName in ch.Keys) Build(ch[childName], childName, sets).transform.SetParent(go.transform, false);
            }
            return go;
        }

        internal static Type FindType(string name)
        {
            lock (types)
            {
                if (types.TryGetValue(name, out Type known)) return known;
            }
            try
            {
                Assembly.Load("Game");
            }
            catch (Exception)
            {
            }
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            Type found = null;
            foreach (string ns in Namespaces)
            {
                foreach (Assembly a in assemblies)
                {
                    found = found ?? a.GetType(ns + name);
                }
            }
            if (found == null)
            {
                foreach (Assembly a in assemblies)
                {
                    Type[] ts;
                    try
                    {
                        ts = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        ts = e.Types;
                    }
                    foreach (Type t in ts)
                    {
                        if (t != null && t.Name == name && typeof(Object).IsAssignableFrom(t)) found = found ?? t;
                    }
                }
            }
            lock (types) types[name] = found;
            return found;
        }

        // ---- values from JSON ----

        private static void Fill(object target, JsonData members, GameObject root)
        {
            if (members == null || !members.IsObject) return;
            foreach (string key in members.Keys)
            {
                JsonData v = members[key];
                if (target is Button && key == "onClick" && v != null && v.IsArray)
                {
                    string[] specs = new string[v.Count];
                    for (int i = 0; i < v.Count; i++) specs[i] = (string)v[i];
                    persistent.AddOrUpdate((Component)target, new Persistent { specs = specs });
                    continue;
                }
                FieldInfo f = null;
                PropertyInfo p = null;
                for (Type t = target.GetType(); t != null && f == null && p == null; t = t.BaseType)
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    f = t.GetField(key, flags);
                    PropertyInfo q = f == null ? t.GetProperty(key, flags) : null;
                    if (q != null && q.CanWrite) p = q;
                }
                if (f == null && p == null)
                {
                    Debug.LogWarning("Resources: " + target.GetType().Name + " has no field " + key);
                    continue;
                }
                if (v == null && target is Component held) (held.keptNull = held.keptNull ?? new HashSet<string>()).Add(key);
                object value = Value(v, f != null ? f.FieldType : p.PropertyType, root);
                if (f != null) f.SetValue(target, value);
                else p.SetValue(target, value);
            }
        }

        private static object Value(JsonData v, Type t, GameObject root)
        {
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (v.IsString)
            {
                string s = (string)v;
                if (typeof(Object).IsAssignableFrom(t))
                {
                    if (s.StartsWith("@")) return Load(s.Substring(1), t);
                    Transform tr = root == null ? null : s == "" ? root.transform : root.transform.Find(s);
                    if (tr == null)
                    {
                        Debug.LogWarning("Resources: no object " + s + " in the prefab");
                        return null;
                    }
                    return t == typeof(GameObject) ? tr.gameObject : typeof(Transform).IsAssignableFrom(t) ? tr : (object)tr.gameObject.GetComponent(t);
                }
                if (t.IsEnum) return int.TryParse(s, out int n) ? Enum.ToObject(t, n) : Enum.Parse(t, s, true);
                return t == typeof(string) || t == typeof(object) ? s : System.Convert.ChangeType(s, t, inv);
            }
            if (v.IsBoolean) return t == typeof(string) ? ((bool)v).ToString() : System.Convert.ChangeType((bool)v, t == typeof(object) ? typeof(bool) : t, inv);
            if (v.IsInt || v.IsLong || v.IsDouble)
            {
                double d = v.IsDouble ? (double)v : v.IsLong ? (long)v : (int)v;
                if (t.IsEnum) return Enum.ToObject(t, (long)d);
                if (t == typeof(string)) return d.ToString(inv);
                return System.Convert.ChangeType(d, t == typeof(object) ? typeof(double) : t, inv);
            }
            if (v.IsArray)
            {
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(t.GetElementType(), v.Count);
                    for (int i = 0; i < v.Count; i++) a.SetValue(Value(v[i], t.GetElementType(), root), i);
                    return a;
                }
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    IList l = (IList)Activator.CreateInstance(t);
                    for (int i = 0; i < v.Count; i++) l.Add(Value(v[i], t.GetGenericArguments()[0], root));
                    return l;
                }
                if (t.IsValueType)
                {
                    object box = Activator.CreateInstance(t);
                    FieldInfo[] fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
                    for (int i = 0; i < v.Count && i < fs.Length; i++) fs[i].SetValue(box, Value(v[i], fs[i].FieldType, root));
                    return box;
                }
                return null;
            }
            object o = t.IsValueType ? Activator.CreateInstance(t) : Engine.New(t);
            Fill(o, v, root);
            return o;
        }

        // ---- prefab Button "onClick" listeners ----

        internal static void BindPersistent(List<KeyValuePair<Component, Component>> pairs)
        {
            foreach (var pair in pairs)
            {
                if (!persistent.TryGetValue(pair.Key, out Persistent from) || !(pair.Value is Button b)) continue;
                Persistent to = new Persistent { specs = from.specs };
                persistent.AddOrUpdate(b, to);
                foreach (UnityAction a in from.bound) b.onClick.RemoveListener(a);
                foreach (string spec in from.specs)
                {
                    UnityAction a = Listener(b, spec);
                    b.onClick.AddListener(a);
                    to.bound.Add(a);
                }
            }
        }

        private static UnityAction Listener(Button b, string spec)
        {
            int colon = spec.IndexOf(':');
            string head = colon >= 0 ? spec.Substring(0, colon) : spec;
            object[] args = colon >= 0 ? new object[] { spec.Substring(colon + 1) } : new object[0];
            int dot = head.LastIndexOf('.');
            string method = head.Substring(dot + 1);
            Type type = dot > 0 ? FindType(head.Substring(0, dot)) : null;
            Component target = Nearest(b, type);
            return () =>
            {
                if (target == null) target = Nearest(b, type) ?? (type == null ? null : Engine.FindAll(type).Find(o => o is Component) as Component);
                MethodInfo m = target == null ? null : Engine.FindMethod(target.GetType(), method, args.Length);
                if (m == null)
                {
                    Debug.LogError("Button " + b.name + ": no receiver for " + spec);
                    return;
                }
                Engine.Call(target, m, (object[])args.Clone());
            };
        }

        private static Component Nearest(Component from, Type type)
        {
            if (type == null) return null;
            for (Transform t = from.transform; t != null; t = t.parentRaw)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
    }
}
