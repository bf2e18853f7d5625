using System;
using UnityEngine;

public class DailyMissionController : MonoBehaviour
{
    public static DailyMissionController instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Opens the daily spinner unless it was already spun today (DailySpinnerDialog records the spin).
    /// </summary>
    public void PopupDailySpinner()
    {
        DateTime lastSpin = CUtils.GetDateTime(CUtils.GetActionTime("LastClickDailySpinnerTime"));
        if (lastSpin.Date == DateTime.Now.Date)
        {
            return;
        }
        DialogController.instance.ShowDialog(DialogType.DailySpinner, DialogShow.DONT_SHOW_IF_OTHERS_SHOWING);
    }
}
