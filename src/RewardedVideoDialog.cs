/*
 * Popup offering free coins for a rewarded video, opened from several coin-shortage or shop entry
 * points. Show maps Purchaser's entrance type to an analytics action name, which is used for both
 * the show and the click events. Closing without watching can chain to the free-gift guide dialog
 * once the close completes.
 */
using DG.Tweening;
using EventCenters;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RewardedVideoDialog : Dialog
{
    public Button closeBtn;
    public Button watchVideoBtn;
    private bool clickWatchVideo;

    private string action;

    protected override void Start()
    {
        base.Start();
        closeBtn.onClick.AddListener(OnCloseBtnClick);
        watchVideoBtn.onClick.AddListener(OnWatchVideoClick);

        onDialogCompleteClosed += ShowFreeGiftGuide;
    }

    public override void Show()
    {
        base.Show();
        // Entrance types not listed leave action as it was. A null action skips both analytics
        // events, and a value from an earlier Show on this instance would be kept.
        switch (Purchaser.instance.purchaseEntranceType)
        {
            case PurchaseEntranceType.AddCoin:
                action = "GetFreeCoinPopup_CoinShop";
                break;
            case PurchaseEntranceType.CoinNotEnough_Hint:
                action = "GetFreeCoinPopup_WordHint";
                break;
            case PurchaseEntranceType.CoinNotEnough_Pictionary:
                action = "GetFreeCoinPopup_PictureHint";
                break;
            case PurchaseEntranceType.CoinNotEnough_ChallengeMode:
                action = "GetFreeCoinPopup_Challenge";
                break;
            case PurchaseEntranceType.CoinNotEnough_ChallengeOutOfMove:
                action = "GetFreeCoinPopup_add 2steps";
                break;
        }

        if (action != null)
        {
            GaAnalyticsV4.SendGAData("ShowGetFreeCoinPopup", "Show" + action, string.Empty);
        }
    }

    private void OnCloseBtnClick()
    {
        PlayButton();
        Close();
    }

    private void OnWatchVideoClick()
    {
        PlayButton();
        // Set before Close so that ShowFreeGiftGuide, which runs after the close completes, sees
        // that the video was chosen.
        clickWatchVideo = true;
        if (action != null)
        {
            GaAnalyticsV4.SendGAData("ClickGetFreeCoinPopup", "Click" + action, string.Empty);
        }

        // Placement "4" is the same one RewardVideo's button uses.
        AdController.Instance.ShowGetCoinsRewardVideo("4", 0);
        Close();
    }

    private void ShowFreeGiftGuide()
    {
        var mode = LevelModeUtil.GetSingleton().currentLevelMode;
        // All five conditions must hold: not Challenger mode, video not clicked, entry from the
        // word-hint coin shortage, the "freeGiftGuideShow" preference not yet true, and the game
        // scene active.
        if (mode != LevelMode.Challenger && //非挑战模式下，非点击waych video的提示弹窗是提示点击的情况下，第一次弹出该弹框
            !clickWatchVideo &&
            Purchaser.instance.purchaseEntranceType == PurchaseEntranceType.CoinNotEnough_Hint &&
            !CPlayerPrefs.GetBool("freeGiftGuideShow", false) &&
            SceneManager.GetActiveScene() == SceneManager.GetSceneByBuildIndex((int)Const.SceneIndex.GAME_SCENE))
        {
            DialogController.instance.ShowDialog(DialogType.FreeGiftGuide, DialogShow.REPLACE_CURRENT);
        }
        // Removed after its first run, whether or not the guide was shown, so it handles only one
        // close.
        onDialogCompleteClosed -= ShowFreeGiftGuide;
    }
}
