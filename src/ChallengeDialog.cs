/*
 * Offer dialog for a challenge level, entered either by paying needcoin coins or by watching a
 * rewarded video. Both routes end in YesClick, which asks the level-mode helper to start the
 * challenge; declining, by button or Escape, rerolls the needed level and then runs a pending
 * next-click action once or loads the next level.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeDialog : Dialog
{
    public Button videoButton;

    public Button closeButton;

    public Button challengeButton;

    /// <summary>
    /// Ad placement id, used both to check availability in Start and to play the video.
    /// </summary>
    private string placeId = "6";

    /// <summary>
    /// Entry price: a balance of at least 35 is required and 35 is debited.
    /// </summary>
    private int needcoin = 35;
    protected override void Awake()
    {
        base.Awake();
        this.videoButton.onClick.AddListener(delegate
        {
            this.VideoBtnOnclick();
        });
        this.closeButton.onClick.AddListener(delegate
        {
            this.OnNoClick();
        });
        this.challengeButton.onClick.AddListener(delegate
        {
            this.OnChallengeClick();
        });
    }
    protected override void Start()
    {
        base.Start();
        // Without a ready video for this placement the video route is hidden.
        if (!AdController.Instance.CheckRewardVideoCanShow(this.placeId))
        {
            this.videoButton.gameObject.SetActive(false);
        }
    }

    public override void Show()
    {
        base.Show();
        GaAnalyticsV4.SendGAData("ChallengePageShow", "ChallengePageShow", string.Empty);
    }

    private void OnNoClick()
    {
        this.PlayButton();
        LevelModeUtil.GetSingleton().RandomNeedLevel();
        GaAnalyticsV4.SendGAData("ChallengePageClick", "ChallengePage_Cancel", string.Empty);
        // A pending action replaces the default next-level load and is cleared so it runs only
        // once.
        if (LevelModeUtil.GetSingleton().OnNextClickAction != null)
        {
            LevelModeUtil.GetSingleton().OnNextClickAction();
            LevelModeUtil.GetSingleton().OnNextClickAction = null;
        }
        else
        {
            LevelModeUtil.GetSingleton().LoadNextLevel();
        }
    }

    private void OnChallengeClick()
    {
        this.PlayButton();
        GaAnalyticsV4.SendGAData("ChallengePageClick", "ChallengePage_Accept", "coin");
        if (CurrencyController.GetBalance() >= this.needcoin)
        {
            this.YesClick();
            CurrencyController.DebitBalance(this.needcoin);
            AnalyticsUtils.SendGoldCoinChange(false, "GoldCoinConsumption_Challenge", this.needcoin, 0);
        }
        else
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            // Short of coins, the shop opens stacked over this dialog instead.
            Purchaser.instance.ShowShopDialog(PurchaseEntranceType.CoinNotEnough_ChallengeMode, DialogShow.STACK, null);
        }
    }

    private void YesClick()
    {
        LevelModeUtil.GetSingleton().EnsureChallenge();
    }

    private void VideoBtnOnclick()
    {
        GaAnalyticsV4.SendGAData("ChallengePageClick", "ChallengePage_Accept", "video");
        // Hidden before the ad plays so the video route cannot be triggered twice.
        this.videoButton.gameObject.SetActive(false);
        AdController.Instance.ShowAndRequestRewardVideo(this.placeId, new ActionListener(){OnClose = delegate(bool isSuccess)
            {
                if (isSuccess)
                {
                    this.YesClick();
                }
            }}, AdAnalyticsUtils.CHALLENGE, 1);
    }

    public override void Update()
    {
        // Escape counts as declining only when escape is enabled and this dialog is the current
        // one.
        if (this.enableEscape && Input.GetKeyDown(KeyCode.Escape) && DialogController.instance.current.Equals(this))
        {
            this.OnNoClick();
        }
    }
}
