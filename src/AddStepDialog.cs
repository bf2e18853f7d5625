/*
 * Offers extra moves for the current level, either by watching a reward video or by spending
 * coins, and both paths call WordRegion.instance.GetAddStep before closing. Awake wires the
 * buttons and shows the coin cost, and Start hides the video button when no reward video is ready.
 * Each Show reads the current level mode to set the analytics names, the shop entrance and
 * dialogType. Closing with dialogType set to ChallengeFailed queues the failed dialog to open once
 * this one has fully closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddStepDiaLog : Dialog {

    public Button videoPlay_button;
    public Button play_button;
    public Button close_button;

    public Text coin_txt;

    string placeId = "6";
    string placeName;

    int needcoin = 75;

    DialogType failDialog;
    PurchaseEntranceType purchaseEntranceType;
    string gaPage;
    LevelMode levelMode;

    protected override void Awake() {
        base.Awake();
        videoPlay_button.onClick.AddListener(PlayOnVideo);
        play_button.onClick.AddListener(Play);
        close_button.onClick.AddListener(OnClose);

        // This local hides the field, which InitLevelMode sets on each Show; any mode other than
        // Challenger keeps the default cost of 75.
        LevelMode levelMode = LevelModeUtil.GetSingleton().currentLevelMode;
        switch (levelMode) {
            case LevelMode.Challenger:
                needcoin = 75;
                break;

        }
        coin_txt.text = needcoin.ToString();
    }

    protected override void Start() {
        base.Start();
        // The button is hidden only here and never shown again, even if a video becomes ready
        // later.
        if (!AdController.Instance.CheckRewardVideoCanShow(placeId)) {
            videoPlay_button.gameObject.SetActive(false);
        }
    }

    public override void Show() {
        base.Show();
        InitLevelMode();
    }

    private void InitLevelMode() {
        levelMode = LevelModeUtil.GetSingleton().currentLevelMode;
        switch (levelMode) {
            case LevelMode.Challenger:
                placeName = AdAnalyticsUtils.CHALLENGE_OUT_OF_MOVE;
                dialogType = DialogType.ChallengeFailed;
                purchaseEntranceType = PurchaseEntranceType.CoinNotEnough_ChallengeOutOfMove;
                gaPage = "ChallengePage";
                GaAnalyticsV4.SendGAData("ChallengePageClick", "ChallengePage_out_of_moves", AnalyticsUtils.GetLevelMessage(LevelMode.Challenger));
                break;
            default:
                // Other modes leave gaPage null, so the click analytics below are skipped.
                Debug.LogError("AddStepDialog: Something error, this dialog should not be displayed.");
                break;
        }
    }

    private void PlayOnVideo() {
        if (gaPage != null) {
            GaAnalyticsV4.SendGAData("Click_OutOfMoves", gaPage, "video");
        }
        // Hidden before the ad so it can't be tapped twice, and it stays hidden if the video
        // closes without success.
        videoPlay_button.gameObject.SetActive(false);
        AdController.Instance.ShowAndRequestRewardVideo(placeId, new ActionListener() {
            OnClose = (isSuccess) => {
                if (isSuccess) {
                    WordRegion.instance.GetAddStep();
                    Close();
                }
            }
        }, placeName, 1);
    }

    private void Play() {
        PlayButton();
        if (gaPage != null) {
            GaAnalyticsV4.SendGAData("Click_OutOfMoves", gaPage, "coin");
        }
        // With a balance of 80 the step is granted and 5 coins remain; with 70 the shop opens and
        // this dialog stays open.
        if (CurrencyController.GetBalance() >= needcoin) {
            WordRegion.instance.GetAddStep();
            CurrencyController.DebitBalance(needcoin);
            AnalyticsUtils.SendGoldCoinChange(false, "GoldCoinConsumption_ChallengeContinue", needcoin, 0);
            Close();
        } else {
            Sound.instance.PlayButton(Sound.Button.Default);
            Purchaser.instance.ShowShopDialog(purchaseEntranceType, DialogShow.STACK, null);
        }
    }

    private void OnClose() {
        PlayButton();
        Close();
        if (dialogType == DialogType.ChallengeFailed) {
            // ShowFailedDialog removes itself, so the failed dialog opens only once per close.
            onDialogCompleteClosed += ShowFailedDialog;
        }
    }

    private void ShowFailedDialog() {
        DialogController.instance.ShowDialog(dialogType, DialogShow.REPLACE_CURRENT);
        onDialogCompleteClosed -= ShowFailedDialog;
    }

    public override void Update() {
        // Escape acts only when this dialog is the top one.
        if (enableEscape && Input.GetKeyDown(KeyCode.Escape) && DialogController.instance.current.Equals(this)) {
            PlayButton();
            OnClose();
        }
    }

}
