/// <summary>
/// Receives a request's result, or its error code and message.
/// </summary>
public interface IBaseRequestListener
{
    void OnRequestSuccess(object result);
    void OnRequestError(object request, string errorCode, string msg);
}
