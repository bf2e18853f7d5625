/*
 * First step of the rating prompt: yes opens the RateUs dialog and no opens RateFeedback, each 0.5
 * seconds later and replacing this one. The close button instead closes the dialog and dispatches
 * "rateEnd".
 */
using DG.Tweening;
using EventCenters;
using UnityEngine;
using UnityEngine.UI;

public class RateDialogMain : YesNoDialog
{
    public DialogShow dialogShow;
    public RateDialogMain()
    {
    }

    public override void OnYesClick()
    {
        RateYesClicked();
        Debug.Log("RateDialogMain  OnYesClick");
    }

    public override void OnNoClick()
    {
        RateNoClicked();
        Debug.Log("RateDialogMain  OnNoClick");
    }

    public void CloseBtnClick()
    {
        Close();
        EventCenter.DispatchEvent(new ZEvent("rateEnd"));
    }

    private void RateYesClicked()
    {
        Timer.Schedule(this, 0.5f, () =>
        {
            DialogController.instance.ShowDialog(DialogType.RateUs, DialogShow.REPLACE_CURRENT);
        });
    }

    private void RateNoClicked()
    {
        Timer.Schedule(this, 0.5f, () =>
        {
            DialogController.instance.ShowDialog(DialogType.RateFeedback, DialogShow.REPLACE_CURRENT);
        });
    }

    public override void Update()
    {
        // Escape counts as a no only when escape is enabled and this dialog is DialogController's
        // current one, so a key press doesn't act on a dialog that is not current.
        if (enableEscape && Input.GetKeyDown(KeyCode.Escape) && DialogController.instance.current.Equals(this))
        {
            OnNoClick();
        }
    }
}
