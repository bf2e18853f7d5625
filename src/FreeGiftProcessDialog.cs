/*
 * Shows progress toward the two free-gift rewards and lets the player claim them. InitUI reads the
 * progress and level thresholds from Prefs once in Awake to set the slider, message and button
 * label. CliamOnClick applies the same comparisons to pick which reward to grant through the
 * double-coin popup. Claiming the last reward resets progress to -1, clears the first-reward flag
 * and hides the free-gift entry.
 */
using UnityEngine;
using UnityEngine.UI;
using EventCenters;

public class FreeGiftProcessDialog : Dialog
{
    public Button closeBtn;
    public Button cliamBtn;
    public Text cliambtn_txt;
    public Slider processSlider;
    public Image firstReward_image;
    public Image lastReward_image;
    public Sprite hasRewardSprite;
    public Text content_txt;
    /// <summary>
    /// Whether the first reward counts as claimed. It is forced to false while progress is below
    /// the first threshold, whatever Prefs holds.
    /// </summary>
    private bool gotfistreward;
    protected override void Awake()
    {
        InitUI();
        cliamBtn.onClick.AddListener(CliamOnClick);
        closeBtn.onClick.AddListener(OnClose);
    }

    private void InitUI()
    {
        // Example with thresholds 5 and 15: progress 8 with the first reward claimed shows 7
        // levels left and the label OK. Progress 8 unclaimed shows the claim message and the label
        // Claim. Progress 3 shows 2 levels left and OK.
        processSlider.maxValue = Prefs.freeGiftLastRewardLevel;
        processSlider.value = Prefs.freeGiftProcess;

        if (Prefs.freeGiftProcess >= Prefs.freeGiftFirstRewardLevel)//如果当前进度大于第一关限定值
        {
            gotfistreward = Prefs.gotFirstReward;
        }
        else
        {
            gotfistreward = false;
        }
        string content = string.Empty;
        if (gotfistreward && Prefs.freeGiftProcess >= Prefs.freeGiftFirstRewardLevel && Prefs.freeGiftProcess < Prefs.freeGiftLastRewardLevel)//领取第一个奖励，且当前进度大于第一级数限定值，并且小于第二级的数显
        {
            if (hasRewardSprite != null)
            {
                firstReward_image.sprite = hasRewardSprite;
            }

            content = string.Format("Complete {0} more level to get free gift", Prefs.freeGiftLastRewardLevel - Prefs.freeGiftProcess);

        }
        else if (!gotfistreward && Prefs.freeGiftProcess >= Prefs.freeGiftFirstRewardLevel && Prefs.freeGiftProcess < Prefs.freeGiftLastRewardLevel)//没有领取第一个奖励，但是当前进度大于第一级数显限定值，切小小于总关数显限定值
        {
            content = string.Format("Claim your FREE gift");
        }
        else if (!gotfistreward && Prefs.freeGiftProcess >= Prefs.freeGiftLastRewardLevel)//没有领取第一个奖励，但是当前进度大于总关数限定值
        {
            content = string.Format("Claim your FREE gift");
        }
        else if (gotfistreward && Prefs.freeGiftProcess >= Prefs.freeGiftLastRewardLevel)//领取了第一个奖励，但是当前进度大于总关数限定值
        {
            if (hasRewardSprite != null)
            {
                firstReward_image.sprite = hasRewardSprite;
            }
            content = string.Format("Claim your FREE gift");
        }
        else//还未达到第一关限定值
        {
            content = string.Format("Complete {0} more level to get free gift", Prefs.freeGiftFirstRewardLevel - Prefs.freeGiftProcess);
        }

        content_txt.text = content;
        // OK marks the states where CliamOnClick grants nothing and only closes. Claim matches one
        // of its three granting branches.
        if (Prefs.freeGiftProcess < Prefs.freeGiftFirstRewardLevel
            ||
            (Prefs.freeGiftProcess < Prefs.freeGiftLastRewardLevel && gotfistreward)
           )
        {
            cliambtn_txt.text = "OK";
        }
        else
        {
            cliambtn_txt.text = "Claim";
        }

    }
    private void CliamOnClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        // First reward: 50 coins offered at 3x by video. The flag is saved and the event is sent
        // at once, before the popup closes.
        if (!gotfistreward && Prefs.freeGiftProcess >= Prefs.freeGiftFirstRewardLevel && Prefs.freeGiftProcess < Prefs.freeGiftLastRewardLevel)
        {
            MonoUtils.instance.ShowDoubleCoinsReward(50, DoubleCoinReward.DoubleTypeSource.FreeGiftReward, 3, null);
            Prefs.gotFirstReward = true;
            EventCenter.DispatchEvent(new ZEvent("freegiftgostate", false));
        }
        else if (!gotfistreward && Prefs.freeGiftProcess >= Prefs.freeGiftLastRewardLevel)
        {
            // Both rewards are due. The 100-coin popup at 2x opens from the first popup's
            // callback, so the two appear one after the other.
            MonoUtils.instance.ShowDoubleCoinsReward(50, DoubleCoinReward.DoubleTypeSource.FreeGiftReward, 3, () =>
            {
                MonoUtils.instance.ShowDoubleCoinsReward(100, DoubleCoinReward.DoubleTypeSource.FreeGiftReward, 2, null);
            });
            // Progress and flags are reset as soon as the popups are requested, not when they
            // close.
            Prefs.freeGiftProcess = -1;
            Prefs.gotFirstReward = false;
            MainController.instance.FreeGiftGo.SetActive(false);
            CUtils.SetActionTime("LastFreeGiftFinishTime", CUtils.GetCurrentTime());
        }
        else if (gotfistreward && Prefs.freeGiftProcess >= Prefs.freeGiftLastRewardLevel)
        {
            MonoUtils.instance.ShowDoubleCoinsReward(100, DoubleCoinReward.DoubleTypeSource.FreeGiftReward, 2, null);
            Prefs.freeGiftProcess = -1;
            Prefs.gotFirstReward = false;
            MainController.instance.FreeGiftGo.SetActive(false);
            CUtils.SetActionTime("LastFreeGiftFinishTime", CUtils.GetCurrentTime());
        }
        // Closes in every case, including the OK states that grant nothing.
        Close();
    }
    private void OnClose()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        Close();
    }
}
