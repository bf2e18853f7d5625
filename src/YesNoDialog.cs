/*
 * Two-button dialog: each handler runs its optional callback first, then plays the default button
 * sound and closes. An exception thrown by a callback skips both the sound and Close.
 */
using System;
using UnityEngine;

public class YesNoDialog : Dialog
{
    public System.Action onYesClick;
    public System.Action onNoClick;

    public virtual void OnYesClick()
    {
        if (onYesClick != null)
        {
            onYesClick();
        }
        Sound.instance.PlayButton(Sound.Button.Default);
        Close();
    }

    public virtual void OnNoClick()
    {
        if (onNoClick != null)
        {
            onNoClick();
        }
        Sound.instance.PlayButton(Sound.Button.Default);
        Close();
    }

}
