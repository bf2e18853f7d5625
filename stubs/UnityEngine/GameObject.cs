// Stand-in for the Unity engine (headless): GameObject (components, activation, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool template;
        internal bool activeSelfFlag = true, dying, keep;
        private readonly Transform m_Transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            template = Engine.building > 0;
            m_Transform = new RectTransform();
            m_Transform.go = this;
            comps.Add(m_Transform);
            if (!template) Engine.objects.Add(this);
        }

        public Transform transform => m_Transform;

        public GameObject gameObject => this;

        public bool activeSelf => activeSelfFlag;

        public bool activeInHierarchy
        {
            get
            {
                if (template) return false;
                for (Transform t = m_Transform; t != null; t = t.parentRaw)
                {
                    GameObject g = t.go;
                    if (!g.activeSelfFlag || g.dying || g.destroyed) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return m_Transform;
            Component c = (Component)Engine.New(type);
            c.go = this;
            comps.Add(c);
            if (!template) Engine.components.Add(c);
            Engine.SyncComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in comps)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in comps)
            {
                if (c is T t && !c.destroyed) list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (Transform child in g.m_Transform.children) Collect(child.go, includeInactive, list);
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (Component c in comps.ToArray())
            {
                // The options argument is ignored: a name no component answers does nothing here,
                // where Unity logs an error under RequireReceiver.
                if (c is MonoBehaviour && !c.destroyed && !Engine.Send(c, methodName, value)) Engine.Send(c, methodName);
            }
        }

        public static GameObject Find(string name) => Engine.FindActive(name);
    }
}
