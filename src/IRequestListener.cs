/// <summary>
/// Adds nothing to IBaseRequestListener; a separate named listener type.
/// </summary>
public interface IRequestListener : IBaseRequestListener
{
}
