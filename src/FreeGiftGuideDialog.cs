/*
 * Shows the free-gift introduction. Both buttons grant a fixed 100 coins through the double-coin
 * popup with no video offer, and the callback passed to it resets free-gift progress to 0,
 * replaces this dialog with the progress dialog, shows the free-gift entry and marks the guide as
 * seen.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeGiftGuideDialog : Dialog
{
    public Button cliamBtn;
    public Button closeBtn;
    protected override void Awake()
    {
        base.Awake();
        cliamBtn.onClick.AddListener(OnCliamClick);
        closeBtn.onClick.AddListener(OnCliamClick);
    }
    public void OnCliamClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);

        MonoUtils.instance.ShowDoubleCoinsReward(100, DoubleCoinReward.DoubleTypeSource.FirstReward, 1, () =>
        {
            Prefs.freeGiftProcess = 0;
            DialogController.instance.ShowDialog(DialogType.FreeGiftProcess, DialogShow.REPLACE_CURRENT);
            MainController.instance.FreeGiftGo.SetActive(true);
            CPlayerPrefs.SetBool("freeGiftGuideShow", true);

        });
        AnalyticsUtils.SendGoldCoinChange(true, "GoldCoinAcquisition_FreeGift1", 100, 0);
    }
}
