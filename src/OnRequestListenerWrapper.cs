/// <summary>
/// Parameterless success and failure callbacks for a request.
/// </summary>
public interface OnRequestListenerWrapper
{
    void onRequestSuccess();
    void onRequestFailure();
}
