/// <summary>
/// QSingletonCreator calls OnSingletonInit after it finds or creates the instance.
/// </summary>
public interface ISingleton
{
    void OnSingletonInit();
}
