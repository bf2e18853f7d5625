/*
 * Shares a screenshot through the native share sheet after an optional delay, scheduled by Timer
 * on this component.
 */
using UnityEngine;

public class ScreenShootShareUtil : QMonoSingleton<ScreenShootShareUtil>
{

    public void ShareScreenShootOfDelay(float delayTime = 0f)
    {
        Timer.Schedule(this, delayTime, delegate ()
       {
           Debug.Log("GameMenuDialog CROneStepSharing start share");
           EasyMobile.MobileNativeShare.ShareScreenshot("screenshot", string.Empty, string.Empty);
           Debug.Log("GameMenuDialog CROneStepSharing end share");

            }  );
    }
}
