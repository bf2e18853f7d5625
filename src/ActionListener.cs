/*
 * Adapts OnActionListener's three calls to assignable delegates. Each call forwards its argument
 * to the matching delegate and does nothing while that delegate is unset.
 */
using System;

public class ActionListener : OnActionListener
{
    public Action OnClick;
    public Action OnShow;
    public Action<bool> OnClose;

    public void onClick()
    {
        if (OnClick != null)
        {
            OnClick();
        }
    }

    public void onShow()
    {
        if (OnShow != null)
        {
            OnShow();
        }
    }

    public void onClose(bool success)
    {
        if (OnClose != null)
        {
            OnClose(success);
        }
    }
}
