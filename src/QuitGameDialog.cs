/*
 * Quit confirmation where No is the button that quits. It sends user data and asks the Android
 * bridge to quit, falling back to Application.Quit if that call throws. Escape, when this is the
 * current dialog, counts as No.
 */
using UnityEngine;

public class QuitGameDialog : YesNoDialog
{
    public override void OnYesClick()
    {
        base.OnYesClick();
    }

    public override void OnNoClick()
    {
        base.OnNoClick();

        AnalyticsUtils.SendUserData();
        try
        {
            AndroidMethodsUtils.CallQuit();
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
            Application.Quit();
        }
    }

    public override void Update()
    {
        if (enableEscape && Input.GetKeyDown(KeyCode.Escape) && DialogController.instance.current.Equals(this))
        {
            OnNoClick();
        }
    }
}
