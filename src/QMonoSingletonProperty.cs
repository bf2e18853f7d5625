/*
 * Gives static access to one MonoBehaviour instance of T, created on first read through
 * QSingletonCreator and released by Dispose.
 */
using UnityEngine;

/// <summary>
/// UnityMono单例，相比之前的单例弊端在于必须挂载在物体上
/// 但是可以直接通过属性注入子类方式应该更灵活优雅
/// </summary>
public abstract class QMonoSingletonProperty<T> where T : MonoBehaviour, ISingleton
{
    protected static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = QSingletonCreator.CreateMonoSingleton<T>();
            }

            return mInstance;
        }
    }

    public static void Dispose()
    {
        // Unit-test mode destroys at once, while Destroy defers removal; either way the reference
        // is cleared, so the next Instance read creates a new one.
        if (QSingletonCreator.IsUnitTestMode)
        {
            Object.DestroyImmediate(mInstance.gameObject);
        }
        else
        {
            Object.Destroy(mInstance.gameObject);
        }
        mInstance = null;
    }
}
