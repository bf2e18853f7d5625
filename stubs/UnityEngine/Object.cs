// Stand-in for the Unity engine (headless): Object, Component, Behaviour, ScriptableObject, flags and Inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name = "";
        internal bool destroyed;
        internal readonly long id = Engine.NextId();

        public HideFlags hideFlags;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        internal static bool Alive(Object o) => (object)o != null && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null, bNull = (object)b == null;
            if (aNull && bNull) return true;
            if (aNull) return !Alive(b);
            if (bNull) return !Alive(a);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other)
        {
            if (other == null) return !Alive(this);
            return other is Object o && this == o;
        }

        public override int GetHashCode() => id.GetHashCode();

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        [Obsolete("use Object.Destroy instead.")]
        public static void DestroyObject(Object obj) => Destroy(obj);

        /// <summary>
        /// Marks the root of the given object's hierarchy to be kept, where Unity accepts only root
        /// objects and warns for any other.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if ((object)go != null) go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Engine.FindAll(typeof(T))) return (T)o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool filled, awoken, live, started;
        // Fields a prefab file sets to null: left empty, as in the Inspector.
        internal HashSet<string> keptNull;

        internal virtual bool Enabled => true;

        public GameObject gameObject => go;

        public Transform transform => go?.transform;

        public override string name
        {
            get { return go != null ? go.name : base.name; }
            set { if (go != null) go.name = value; else base.name = value; }
        }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName) => go.SendMessage(methodName);
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        internal override bool Enabled => m_Enabled;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.SyncComponent(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && go != null && go.activeInHierarchy;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Engine.New(type);
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
            return so;
        }
    }

    [Flags]
    public enum HideFlags
    {
        DontSaveInEditor = 4,
        DontSaveInBuild = 16,
        HideAndDontSave = 61
    }

    public enum SendMessageOptions
    {
        RequireReceiver
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }
}
