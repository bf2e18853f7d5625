/*
 * Creates singletons either by invoking a parameterless constructor, public or not, or as a
 * MonoBehaviour component. For a component, one already in the scene is reused. Otherwise the
 * component is added to a GameObject found or built at the QMonoSingletonPath path, or at the type
 * name. Both ways call OnSingletonInit before returning.
 */
using System;
using System.Reflection;
using UnityEngine;

public static class QSingletonCreator
{
    public static bool IsUnitTestMode
    {
        get { return false; }
    }

    public static T CreateSingleton<T>() where T : class, ISingleton
    {
        ConstructorInfo ctor = typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null);
        if (ctor == null)
        {
            throw new Exception("Non-public ctor() not found in " + typeof(T));
        }
        T instance = (T)ctor.Invoke(null);
        instance.OnSingletonInit();
        return instance;
    }

    public static T CreateMonoSingleton<T>() where T : MonoBehaviour, ISingleton
    {
        T instance = UnityEngine.Object.FindObjectOfType<T>();
        if (instance == null)
        {
            object[] attributes = typeof(T).GetCustomAttributes(typeof(QMonoSingletonPath), true);
            // Without the attribute the path is the type name, so a type Foo lands on a root
            // object named Foo.
            string path = attributes.Length > 0 ? ((QMonoSingletonPath)attributes[0]).PathInHierarchy : typeof(T).Name;
            GameObject go = FindOrCreate(path);
            instance = go.AddComponent<T>();
            // Only a root object is kept across scene loads; a nested one lives and dies with its
            // parent.
            if (go.transform.parent == null)
            {
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
        }
        // OnSingletonInit runs whether the component was found or newly added.
        instance.OnSingletonInit();
        return instance;
    }

    private static GameObject FindOrCreate(string path)
    {
        Transform parent = null;
        // For "A/B" it finds a root A or creates it, then finds A's child B or creates it under A;
        // empty segments, as from "//", are dropped.
        foreach (string name in path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
        {
            Transform node = null;
            if (parent != null)
            {
                node = parent.Find(name);
            }
            else
            {
                GameObject found = GameObject.Find(name);
                // The first segment must match a root object, and a non-root match from
                // GameObject.Find is ignored.
                if (found != null && found.transform.parent == null)
                {
                    node = found.transform;
                }
            }
            if (node == null)
            {
                GameObject go = new GameObject();
                go.name = name;
                node = go.transform;
                if (parent != null)
                {
                    node.SetParent(parent);
                }
            }
            parent = node;
        }
        return parent.gameObject;
    }
}
