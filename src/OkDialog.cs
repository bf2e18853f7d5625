/*
 * Single-button dialog: OK runs the optional onOkClick callback, plays the click sound and closes.
 */
using System;
using UnityEngine;

public class OkDialog : Dialog
{
    public Action onOkClick;

    public virtual void OnOkClick(){
        if(onOkClick != null){
            onOkClick();
        }
        Sound.instance.PlayButton(Sound.Button.Default);
        Close();
    }
}
