/*
 * Opens RateMain after 0.3 seconds, replacing the current dialog, only if the game is not yet
 * rated.
 */
using UnityEngine;

public class ShowRateDialog : MonoBehaviour {

    public void Show()
    {
        if (!CUtils.IsGameRated())
        {
            Timer.Schedule(this, 0.3f, () =>
            {
                DialogController.instance.ShowDialog(DialogType.RateMain, DialogShow.REPLACE_CURRENT);
            });
        }
    }
}
