/// <summary>
/// Callbacks for an action's click and show, and its close with a success flag.
/// </summary>
public interface OnActionListener
{
    void onClick();
    void onShow();
    void onClose(bool success);
}
