/*
 * Success screen for a challenge level: on Show it logs the win and reports success to the
 * level-mode helper, then a chain of callbacks reveals the results. The experience counter's
 * completion triggers ShowReward, whose win-panel slide completes into ShowRewardText, whose
 * level-coin counter completion reveals the proceed button. Proceed spawns a coin-reward animation
 * for level plus step coins and loads the next level when it finishes. Panels fade in through one
 * coroutine per CanvasRenderer.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeComplete : Dialog
{
    public Button proceedBtn;

    public Text totalScore_txt;

    public Text winRewardtxt;

    public Text movesBounds;

    public AnimationClip expAniClip;

    public GameObject titlego;

    public GameObject winRewardGo;

    public GameObject StepRewardGo;

    public GameObject mCoinReward;

    public Transform rewardContent;

    public IncreaseText levelRewardCoinsCount;

    public IncreaseText stepRewardCoinsCount;

    public IncreaseText totalExpCount;

    public GameObject mPartical;

    /// <summary>
    /// Fixed level-completion coins, added to stepRewardCoins for the payout.
    /// </summary>
    private int levelRewardCoins = 210;

    private int stepRewardCoins;

    private Animator animator;

    private CoinsReward coinsReward;

    protected override void Awake()
    {
        base.Awake();
        // Each step counted by WordRegion is worth 25 coins: 4 steps give 100, so proceeding pays
        // 210 + 100 = 310.
        this.stepRewardCoins = WordRegion.instance.stepCount * 25;
        this.totalScore_txt.text = "0";
        this.ShowUI();
        this.proceedBtn.onClick.AddListener(this.ProceedBtnOnClick);
        // Hidden until the level-coin count-up finishes; ShowRewardText re-enables it.
        this.proceedBtn.gameObject.SetActive(false);
        this.animator = base.transform.GetComponent<Animator>();
        // The title starts fully transparent so LerpAlpha can fade it in from 0.
        this.SetAlpha(this.titlego.transform, 0f);
    }
    public override void Show()
    {
        base.Show();
        GaAnalyticsV4.SendGAData("ChallengePageClick", "ChallengePage_Success", AnalyticsUtils.GetLevelMessage(LevelMode.Challenger));
        // Passes true for success; ChallengeFailDialog passes false.
        LevelModeUtil.GetSingleton().CheckLevelMode(true);
    }

    public void ShowUI()
    {
    }

    private void ShowExpcountAnim()
    {
        int experience = ExperienceManager.Instance().GetExperience();
        int lastLevelExperience = ExperienceManager.Instance().GetLastLevelExperience();
        Debug.Log(string.Concat(new object[]
        {
            "Challenge mExperienceValue = ",
            experience,
            " LastmExperienceValue =",
            lastLevelExperience
        }));
        // Chains the next stage: once the experience count-up ends, ShowReward runs.
        this.totalExpCount.mOnAnimCompleted = new IncreaseText.OnAnimCompleted(this.ShowReward);
        this.totalExpCount.SetNumberFrom(ExperienceManager.Instance().GetExperience(), lastLevelExperience, true, 2, true);
        this.mPartical.SetActive(true);
    }

    private void ShowReward()
    {
        this.winRewardGo.SetActive(true);
        this.StepRewardGo.SetActive(true);
        this.titlego.SetActive(true);
        // Both panels slide to local y -69 over 0.3 s; only the win panel's tween continues the
        // chain into ShowRewardText.
        this.winRewardGo.transform.DOLocalMoveY(-69f, 0.3f, false).OnComplete(new TweenCallback(this.ShowRewardText));
        this.StepRewardGo.transform.DOLocalMoveY(-69f, 0.3f, false);
        this.LerpAlpha(this.winRewardGo.transform);
        this.LerpAlpha(this.StepRewardGo.transform);
        this.LerpAlpha(this.titlego.transform);
    }
    private void SetAlpha(Transform tr, float alpha = 0f)
    {
        CanvasRenderer[] componentsInChildren = tr.GetComponentsInChildren<CanvasRenderer>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            componentsInChildren[i].SetAlpha(alpha);
        }
    }

    public void ShowRewardText()
    {
        // Only the level counter's completion reveals the proceed button; the step counter runs
        // alongside with no callback.
        this.levelRewardCoinsCount.mOnAnimCompleted = delegate
        {
            this.proceedBtn.gameObject.SetActive(true);
            this.LerpAlpha(this.proceedBtn.transform);
        };
        this.levelRewardCoinsCount.SetNumberFrom(this.levelRewardCoins, 0f, true, 2, true);
        this.stepRewardCoinsCount.SetNumberFrom(this.stepRewardCoins, 0f, true, 2, true);
    }

    private void LerpAlpha(Transform tr)
    {
        CanvasRenderer[] componentsInChildren = tr.GetComponentsInChildren<CanvasRenderer>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            // One coroutine per renderer, so every child fades independently and at the same time.
            StartCoroutine(this.LerpAlpha(componentsInChildren[i]));
        }
    }

    /// <summary>
    /// Raises alpha by 0.02 per frame from 0 until it passes 1, taking about 50 frames.
    /// </summary>
    private IEnumerator LerpAlpha(CanvasRenderer canvas)
    {
        float alpha = 0f;
        while (alpha <= 1.0)
        {
            alpha += 0.02f;
            canvas.SetAlpha(alpha);
            yield return new WaitForEndOfFrame();
        }
        yield break;
    }

    public void ProceedBtnOnClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        // The reward clone is placed under rewardContent, shown first, and stretched to fill it by
        // zeroing both offsets.
        this.rewardContent.gameObject.SetActive(true);
        GameObject coinRewardGo = Object.Instantiate<GameObject>(this.mCoinReward);
        coinRewardGo.transform.SetParent(this.rewardContent);
        coinRewardGo.transform.localScale = new Vector3(1f, 1f, 1f);
        coinRewardGo.transform.localPosition = new Vector3(0f, 0f, 0f);
        coinRewardGo.GetComponent<RectTransform>().offsetMax = new Vector2(0f, 0f);
        coinRewardGo.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
        this.coinsReward = coinRewardGo.GetComponent<CoinsReward>();
        if (this.coinsReward != null)
        {
            // The next level loads only after the coin animation ends, not when proceed is
            // clicked.
            this.coinsReward.mOnAnimCompleted = delegate
            {
                LevelModeUtil.GetSingleton().LoadNextLevel();
            };
            this.coinsReward.SetCoinsCount(this.levelRewardCoins + this.stepRewardCoins);
        }
        this.coinsReward.StartReward(this.levelRewardCoins + this.stepRewardCoins, 1, null);
        // Analytics records the same level-plus-step total that was paid out.
        AnalyticsUtils.SendGoldCoinChange(true, "GoldCoinAcquisition_Challenge", this.levelRewardCoins + this.stepRewardCoins, 0);
    }
}
