/*
 * Schedules and reports a repeating Android local notification whose timing follows the last
 * daily-spinner click. Start and resume go through InGame. The ingame flag lets InGame run only
 * once per foreground stretch, and on each run it replays stored show and click counts as
 * analytics events. Pause and quit go through OutGame, which clears the flag and reschedules the
 * notification. Scheduling reaches the Java side through AndroidJavaClass static calls and cancels
 * the alarm with the same id before setting the new one.
 */
using UnityEngine;
using System;
public class LocalNotificationController : MonoBehaviour
{

    public enum NotificationExecuteMode
    {
        Inexact,    // 不精确闹钟
        Exact,      // 精确闹钟
        ExactAndAllowWhileIdle      // 精确闹钟
    }



    bool ingame;                    // true: application is running; false: not running yet or is paused(includes sleeping)

    void Start()
    {
        InGame();
    }

    public void OnApplicationPause(bool pause)
    {
        // To avoid local alarms get trigerred when the app is still on
        // To rundant pause event: use flag variable "ingame" to precisely controll when to call InGame() and when OutGame()
        if (pause)
        {
            OutGame();
        }
        else
        {
            InGame();
        }
    }

    public void OnApplicationQuit()
    {
        OutGame();
    }

    void InGame()
    {
        // A resume can arrive without a matching pause, so a second call while already in the
        // foreground returns here and sends no duplicate analytics.
        if (ingame)
        {
            return;
        }
        ingame = true;
        SendNotificationAnalytics();
    }

    void OutGame()
    {
        // This is not guarded like InGame, so a pause followed by a quit schedules twice; each
        // pass cancels the spin id before sending.
        ingame = false;
        SendNewAlarmNotification();
    }

    // Send analytics data: precessing notifications message was sent when the app was not running
    void SendNotificationAnalytics()
    {
        //send NotificationGA
        SendNotificationGAEvent();

    }

    void SendNewAlarmNotification()
    {
        PrepareSpinNotification();
    }

    public static void SendNotification(int id, TimeSpan delay, string title, string message)
    {
        // Converts the TimeSpan to whole milliseconds and sends it non-repeating on a white
        // background; for example, 90 minutes becomes 5,400,000.
        SendNotification(false, 0, id, (long)delay.TotalMilliseconds, title, message, Color.white);
    }

    // Send notification
    public static void SendNotification(bool isRepeat, long rep, int id, long delay, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "", NotificationExecuteMode executeMode = NotificationExecuteMode.Inexact, bool isPlayShow = true, int textSize = 14)
    {
        using AndroidJavaClass notificationM = new AndroidJavaClass(fullClassName);
        if (notificationM != null)
        {
            // The background colour is packed as 0xRRGGBB, so white gives 255*65536 + 255*256 +
            // 255 = 16777215; the message is passed twice and the booleans go over as 1 or 0.
            notificationM.CallStatic("SetNotification", isRepeat, rep, id, delay, title, message, message, sound ? 1 : 0, vibrate ? 1 : 0, lights ? 1 : 0, "logo", "logosmall", bgColor.r * 65536 + bgColor.g * 256 + bgColor.b, (int)executeMode, mainActivityClassName, isPlayShow, textSize);
        }
    }

    // Cancel notification
    public static void CancelNotification(int id)
    {
        using AndroidJavaClass notificationM = new AndroidJavaClass(fullClassName);
        if (notificationM != null)
        {
            notificationM.CallStatic("CancelNotification", id);
        }
    }

    private static string fullClassName = "com.ralmevio.word.androidproject.UnityNotificationManager";
    private static string mainActivityClassName = "com.ralmevio.word.androidproject.MainActivity";


    public static void PrepareSpinNotification()
    {
        Debug.Log("PrepareSpinNotification CUtils.isFirstLevelNotLock()=" + CUtils.isFirstLevelNotLock() + "    Application.platform =" + Application.platform);
        // Returns before any cancel or send when the CUtils check is true, so an alarm already
        // pending stays untouched.
        if (CUtils.isFirstLevelNotLock())
        { 
            return;
        }
        double time = CUtils.GetActionTime("LastClickDailySpinnerTime");
        long mDelayTime = 0;
        // Repeat interval in milliseconds: 18 hours is 648,000,000,000 ticks, which divided by
        // 10,000,000 gives 64,800 seconds, and times 1000 gives 64,800,000.
        long repeatTime = new TimeSpan(0, 18, 0, 0).Ticks / 10000000 * 1000;
        // When the stored click time reads 0, the first alarm fires after 20 minutes; mDelayTime
        // stays in ticks until the send call.
        if (time == 0)
        {
            mDelayTime = new TimeSpan(0, 20, 0).Ticks;
        }
        else
        {

            DateTime LastDailySpinnerTime = CUtils.GetDateTime(time);
            Debug.Log("LastDailySpinnerTime " + LastDailySpinnerTime + "   days:" + (DateTime.Now - LastDailySpinnerTime).Days + "   Hours:" + (DateTime.Now - LastDailySpinnerTime).Hours);

            // Only an elapsed time strictly between 0 and 18 hours lines the alarm up with the end
            // of the 18-hour window; a click time in the future or older than that falls back to
            // 20 minutes.
            if (DateTime.Now - LastDailySpinnerTime < new TimeSpan(18, 0, 0) && DateTime.Now - LastDailySpinnerTime > new TimeSpan(0, 0, 0))
            {
                int n = ((DateTime.Now - LastDailySpinnerTime).Days * 24 + (DateTime.Now - LastDailySpinnerTime).Hours) / 18;
                // For a click 5 hours ago, n = (0*24 + 5)/18 = 0, so the delay is 18h − 5h = 13
                // hours, in ticks.
                mDelayTime = new TimeSpan(18 * (n + 1), 0, 0).Ticks - (DateTime.Now - LastDailySpinnerTime).Ticks;
                Debug.Log("PrepareSpinNotification n=" + n + "   mDelayTime=" + mDelayTime);
            }
            else
            {
                mDelayTime = new TimeSpan(0, 20, 0).Ticks;
            }

        }
        Debug.Log("mDelayTime =" + mDelayTime);
        // notifyTime is only logged; the delay itself is what gets sent.
        DateTime notifyTime = new DateTime(DateTime.Now.Ticks + mDelayTime);
        Debug.Log("PrepareSpinNotification mDelayTime Time=" + notifyTime.ToString("yyyy/MM/dd HH:mm:ss"));

        //only for Android
        if (Application.platform != RuntimePlatform.Android)
        {
            // On other platforms the method stops here, after computing and logging the delay.
            return;
        }

        CancelNotification(SPIN_FREE_NOTIFICATIONID);
        // Ticks are cut to whole seconds and then scaled to milliseconds: 13 hours =
        // 468,000,000,000 ticks, which gives 46,800 s and then 46,800,000 ms; the message text is
        // empty.
        SendNomalNotification(true, SPIN_FREE_NOTIFICATIONID, mDelayTime / 10000000 * 1000, string.Empty, repeatTime);

    }

    static void SendNotificationGAEvent()
    {
        //only for Android
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        // The stored show count arrives as a string where "0" means none; any other value must
        // parse as an int or int.Parse throws, and one event is sent per counted show.
        if (!AndroidMethodsUtils.GetLastNotificatinShowTime(SPIN_FREE_NOTIFICATIONID).Equals("0"))
        {

            int SpinNotificationShowEventTimes = int.Parse(AndroidMethodsUtils.GetLastNotificatinShowTime(SPIN_FREE_NOTIFICATIONID));
            for (int i = 0; i < SpinNotificationShowEventTimes; i++)
            {
                GaAnalyticsV4.SendGAData("ShowNotificationDailySpin", "ShowNotificationDailySpin", string.Empty);
            }
            // Reached only after the show events are sent, passing 1; the click branch below
            // passes 2.
            AndroidMethodsUtils.SetTime(SPIN_FREE_NOTIFICATIONID, 1);
        }

        if (!AndroidMethodsUtils.GetLastNotificatinClickTime(SPIN_FREE_NOTIFICATIONID).Equals("0"))
        {
            int SpinNotificationClickEventTimes = int.Parse(AndroidMethodsUtils.GetLastNotificatinClickTime(SPIN_FREE_NOTIFICATIONID));
            for (int i = 0; i < SpinNotificationClickEventTimes; i++)
            {
                GaAnalyticsV4.SendGAData("ClickNotificationDailySpin", "ClickNotificationDailySpin", string.Empty);
            }
            AndroidMethodsUtils.SetTime(SPIN_FREE_NOTIFICATIONID, 2);
        }

    }

    const string KEY_FIRTST_SHOWNEAR_NOTIFICATION = "first_show_enterapp_notification";
    const string KEY_NOTIFICATION_NUMBER = "enterapp_notification_count";

    /// <summary>
    /// The notification id shared by the schedule, cancel and analytics lookups above.
    /// </summary>
    const int SPIN_FREE_NOTIFICATIONID = 2;

    static void AppflyTrackEventSafe(string key, string value)
    {
        if (AppsFlyerControl.GetInstance() == null) return;
        AppsFlyerControl.GetInstance().TrackEvent(key, value);
    }

    public static void SendNomalNotification(bool isRepeat,int notificationId, long delay, string nofiStr, long repeatTime = 0)
    {
        // Fills in the fixed title and a white background; callers give delay and repeatTime in
        // milliseconds.
        SendNotification(isRepeat, repeatTime,notificationId, delay, "Word Go", nofiStr, Color.white);
    }
}
