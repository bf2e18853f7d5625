/// <summary>
/// Lock-guarded lazy singleton base: Instance() creates T through QSingletonCreator on the first
/// call, and Dispose clears the static field so a later call makes a new one.
/// </summary>
public class QSingleton<T> : ISingleton where T : QSingleton<T>
{
    protected static T mInstance = null;

    protected QSingleton()
    {
    }

    public static T Instance()
    {
        lock (mLock)
        {
            if (mInstance == null)
            {
                mInstance = QSingletonCreator.CreateSingleton<T>();
            }
            return mInstance;
        }
    }

    private static object mLock = new object();

    public virtual void Dispose()
    {
        mInstance = null;
    }
    public virtual void OnSingletonInit()
    {
    }
}
