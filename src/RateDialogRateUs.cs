/*
 * Last rating step: yes runs the base yes handling, then CUtils.RateGame(false). Every close
 * dispatches "rateEnd".
 */
using EventCenters;
using UnityEngine;
using UnityEngine.UI;

public class RateDialogRateUs : YesNoDialog
{
    public RateDialogRateUs()
    {
    }

    public override void OnYesClick()
    {
        base.OnYesClick();
        CUtils.RateGame(false);
    }

    public override void OnNoClick()
    {
        base.OnNoClick();
    }

    public override void Close()
    {
        base.Close();
        EventCenter.DispatchEvent(new ZEvent("rateEnd"));
    }
}
