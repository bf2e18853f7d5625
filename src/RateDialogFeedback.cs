/*
 * Rating feedback step: Yes opens the feedback flow, and every close dispatches "rateEnd", which
 * GameCompletedDialog listens for to go on to its next button.
 */
using UnityEngine;
using EventCenters;

public class RateDialogFeedback : YesNoDialog 
{
    public override void OnYesClick()
    {
        base.OnYesClick();
        CUtils.FeedBack();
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
