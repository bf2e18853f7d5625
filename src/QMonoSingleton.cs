using UnityEngine;

/// <summary>
/// Base for MonoBehaviour singletons: Instance() gets the component through QSingletonCreator on
/// first use and caches it in mInstance.
/// </summary>
public abstract class QMonoSingleton<T> : MonoBehaviour, ISingleton where T : QMonoSingleton<T>
{
    protected static T mInstance;

    public static T Instance()
    {
        if (mInstance == null)
        {
            mInstance = QSingletonCreator.CreateMonoSingleton<T>();
        }
        return mInstance;
    }

    public virtual void OnSingletonInit()
    {
    }
}
