/*
 * Runs the end-of-level screen. Start copies the finished world, subworld and level out of
 * GameState, then CheckUnlock moves GameState on to the next level and, when the finished level
 * was the furthest unlocked one, saves that as the new unlocked position. The display runs as a
 * chain of callbacks. DoCoinsTextIncrease counts up the experience, which leads to the chapter
 * progress bar. OnProgressComPleted then opens the gift box and the double-coin reward, asks for a
 * rating, or goes straight to ShowNext. ShowNext shows the next button, which may offer coins for
 * a reward video, and clicking it or closing loads the next scene. "rateEnd" listeners link the
 * rate dialog back to ShowNext and are removed in OnDestroy.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using EventCenters;

public class GameCompletedDialog : Dialog
{
	private Transform progressParent;
	[SerializeField] private Text mTitleText;
	[SerializeField] private Text mChapterNum;
	[SerializeField] private GameObject mLight;
	[SerializeField] private Text mExperienceValue;
    [SerializeField] private Animation mAnimation;
	public ExtraProgress mProgress;
	public GameObject mProgressBar;
	[SerializeField] private GameObject mNextButton;
	[SerializeField] private GameObject mNextText;
	[SerializeField] private GameObject mGiftParent;
	[SerializeField] private GameObject mGiftBox;
	[SerializeField] private GameObject mGiftboxOpendObject;
	[SerializeField] private GameObject mBigLight;

    /// <summary>
    /// Snapshot of the finished level, taken in Start before CheckUnlock rewrites GameState; later
    /// code refers to the finished level through these fields only.
    /// </summary>
    private int world;
    private int subWorld;
    private int level;
    private int numLevels;
    private bool isLastLevel;

    /// <summary>
    /// True when the game has not been rated yet; cleared once "rateEnd" fires so ShowNext is not
    /// blocked a second time.
    /// </summary>
    private bool mNeedShowRate;
    /// <summary>
    /// Ad placement used both to check whether a reward video can show and to show it.
    /// </summary>
    private string placeId;
    /// <summary>
    /// Set by ShowNext; the click handlers read it to decide between playing the video and plain
    /// navigation.
    /// </summary>
    private bool haveRewardVideo;
    private int coinsNum;

    /// <summary>
    /// True while the double-coin reward popup is open; Close does nothing during that time.
    /// </summary>
    private bool doubleRewardShow = false;

	protected override void Awake ()
	{
        base.Awake();
    }

	protected override void Start ()
	{
        base.Start();

		numLevels = Bravivio.Utils.GetNumLevels (GameState.currentWorld, GameState.currentSubWorld);
        world = GameState.currentWorld;
        subWorld = GameState.currentSubWorld;
        level = GameState.currentLevel;

        // With no WordRegion instance the try count is reported as 0.
        int tryTimes = WordRegion.instance != null ? WordRegion.instance.mTryTimes : 0;
        GaAnalyticsV4.SendGAData("TotalNumberCrossedWords", AnalyticsUtils.GetCurrentLv(), tryTimes.ToString(), tryTimes);
        GaAnalyticsV4.SendGAData("LevelCompleted", "LevelCompleted", AnalyticsUtils.GetCurrentLv());

        // Read before CheckUnlock changes GameState and the unlocked prefs.
        isLastLevel = Prefs.IsLastLevel();
        placeId = "7";

        // InitUI runs while GameState still points at the finished level; CheckUnlock must come
        // after it.
        InitUI();
        CheckUnlock ();

        LevelModeUtil.GetSingleton().CheckLevelMode(true);
        CheckFreeGiftActicity();
    }

    private void InitUI() 
    {
        mNextButton.SetActive(false);
        mNextButton.GetComponent<Animator>().enabled = false;
        mChapterNum.SetText(MainController.instance.GetLevelName());

        // Not the chapter's final level. With numLevels 10, levels 0 to 8 show "Level Complete"
        // and level 9 shows "Chapter Complete".
        if (level + 1 < numLevels)
        {
            mTitleText.SetText("Level Complete");
            mLight.SetActive(false);
       }
        else
        {
            mTitleText.SetText("Chapter Complete");
            if (isLastLevel) 
            {
                mLight.SetActive(true);
            }

            GaAnalyticsV4.SendGAData("ShowChapterCompletePage", "ShowChapterCompletePage", string.Empty);
        }

        // The gift box only belongs to finishing the furthest unlocked level.
        if (!isLastLevel) 
        {
            mGiftParent.SetActive(false);
        }
    }

    private void CheckUnlock()
    {
        // Wraps inside the chapter: with numLevels 10 and level 9, the next level is 0 and the
        // subworld advances modulo Const.NUM_SUBWORLD. The world only advances when the finished
        // subworld index was 4.
        GameState.currentLevel = (level + 1) % numLevels;
        if (level == numLevels - 1)
        {
            GameState.currentSubWorld = (subWorld + 1) % Const.NUM_SUBWORLD;
            if (subWorld == 4)
            {
                GameState.currentWorld++;
            }
        }

        // Replaying an older level moves GameState but leaves the saved unlocked position alone.
        if (isLastLevel)
        {
            Prefs.unlockedWorld = GameState.currentWorld;
            Prefs.unlockedSubWorld = GameState.currentSubWorld;
            Prefs.unlockedLevel = GameState.currentLevel;
        }
    }
    public void DismissBigLight() 
    {
        // Fades the large light to transparent over 0.5 seconds.
        mBigLight.GetComponent<CanvasGroup>().DOFade(0.0f, 0.5f);
    }
    public void DoCoinsTextIncrease()
	{
        IncreaseText experienceText = mExperienceValue.GetComponent<IncreaseText>();
        // For the furthest unlocked level, the number counts from the previous level's experience
        // to the current value, and OnExperienceValueAnimCompleted is its completion callback.
        // Otherwise the value is set directly and the callback is called at once.
        if (isLastLevel)
        {
            int mExperience = ExperienceManager.Instance().GetExperience();
            int mLastExperience = ExperienceManager.Instance().GetLastLevelExperience();
            Debug.Log("Gamecompleted mExperienceValue = "+ mExperience + " LastmExperienceValue ="+ mLastExperience);
            experienceText.mOnAnimCompleted = OnExperienceValueAnimCompleted;
            experienceText.SetNumberFrom(mExperience, mLastExperience, true, 2, true);
        }
        else 
        {
            experienceText.SetNumber(ExperienceManager.Instance().GetExperience(), false);
            OnExperienceValueAnimCompleted();
        }
        StartCoroutine(ShowParticleOfText());
    }

    public IEnumerator ShowParticleOfText()
    {
        // Waits 0.2 seconds, then attaches star particles around the experience text.
        yield return new WaitForSeconds(0.2f);
        mExperienceValue.gameObject.AddComponent<ParticleStarController>();
        mExperienceValue.gameObject.GetComponent<ParticleStarController>().SetStar(mExperienceValue.gameObject, false, false, 80, 0.0f, 0.3f, 0.9f, new Vector2(0.2f, 11.0f), new Vector2(10.0f, 1.0f));
    }

    public void OnExperienceValueAnimCompleted() 
    {
        if (isLastLevel) 
        {
            mGiftParent.SetActive(true);
        }
        // Shows the chapter progress: finishing level 4 of 10 sets current 5 and target 10.
        // OnProgressComPleted is registered as its completion callback.
        mProgress.gameObject.SetActive(true);
        mProgress.target = numLevels;
        mProgress.current = (level + 1);
        mProgress.mOnProgressCompleted = OnProgressComPleted;
    }

    private void OnProgressComPleted()
    {
        mProgressBar.AddComponent<ParticleStarController>();
        mProgressBar.GetComponent<ParticleStarController>().SetStar(mProgressBar, false, false, 40, 0.5f, 0.2f, 0.5f, new Vector2(0.2f, 8.0f), new Vector2(5.0f, 0.5f));
        
        mNeedShowRate = !CUtils.IsGameRated();
        // Three outcomes. The final level of the chapter, when it is also the furthest unlocked,
        // runs the light and gift-box shake. Level 7 with no rating yet shows the rate dialog.
        // Anything else goes straight to ShowNext.
        if ((level + 1) >= numLevels && isLastLevel) 
        {
            mLight.SetActive(true);
            mLight.transform.DORotate(new Vector3(0, 0, 30f), 0.2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
            // AnimationEnd is passed by name, with this dialog's object, as the step after the
            // gift box shake.
            ITweenUtils.Instance.DoRotationShakeAnim(mGiftBox, 45.0f, this.gameObject, "AnimationEnd");
        }
        else if (Bravivio.Utils.GetCurrentLevel() == 7 && mNeedShowRate)
        {
            // RateDialogFeedback.Close dispatches "rateEnd", which brings the flow back to
            // ShowNext.
            EventCenter.AddEventListener("rateEnd", delegate (ZEvent zEvent) 
            {
                mNeedShowRate = false;
                ShowNext();
            });
            DialogController.instance.ShowDialog(DialogType.RateMain, DialogShow.OVER_CURRENT);
        }
        else 
        {
            ShowNext();
        }
    }

    private void AnimationEnd()
    {
        // Reuses the box's particle controller, resetting it, or adds one if none exists yet.
        ParticleStarController mGiftBoxScript = mGiftBox.GetComponent<ParticleStarController>();
        if (mGiftBoxScript != null)
        {
            mGiftBoxScript.Reset(mGiftBox);
        }
        else {
            mGiftBoxScript = mGiftBox.AddComponent<ParticleStarController>();
        }
        mGiftBoxScript.SetStar(mGiftBox, false, false, 40, 0.5f, 0.3f, 0.5f, new Vector2(0.2f, 8.0f), new Vector2(5.0f, 0.5f));
        // The lid rotates and moves for one second; the coin reward starts when the rotation
        // completes.
        mGiftboxOpendObject.transform.DORotate(new Vector3(0, 0, 45.0f), 1.0f).SetEase(Ease.OutCubic).OnComplete(delegate ()
        {
            StartCoroutine(ShowCoinsReward());
        });
        mGiftboxOpendObject.transform.DOLocalMove(new Vector3(-22.0f, 25.0f, 0.0f), 1.0f, true).SetEase(Ease.OutCubic);
    }

    private IEnumerator ShowCoinsReward() 
    {
        yield return new WaitForSeconds(0.5f);
        // Chapter number is world * NUM_SUBWORLD + subWorld + 1 from the snapshot. With world 0
        // and subWorld 2 that is chapter 3, worth 35 coins.
        MonoUtils.instance.ShowDoubleCoinsReward(GetCoinsCount(world * Const.NUM_SUBWORLD + (subWorld + 1)), DoubleCoinReward.DoubleTypeSource.FromGameCompleted, 1, OnCoinsRewardClosed);
        doubleRewardShow = true;
    }

    private void OnCoinsRewardClosed() 
    {
        doubleRewardShow = false;
        // Skips the remaining steps when the dialog's object no longer exists.
        if (this.gameObject != null) 
        {
            mGiftParent.SetActive(false);
            if (mNeedShowRate)
            {
                EventCenter.AddEventListener("rateEnd", delegate (ZEvent zEvent)
                {
                    mNeedShowRate = false;
                    ShowNext();
                });
                DialogController.instance.ShowDialog(DialogType.RateMain, DialogShow.OVER_CURRENT);
            }
            else
            {
                ShowNext();
            }
        }
    }

    private void ShowNext() 
    {
        mNextButton.SetActive(true);

        // A reward video is only offered when an ad is ready and the finished level is not the
        // chapter's final one.
        haveRewardVideo =  AdController.Instance.CheckRewardVideoCanShow(placeId) && level < numLevels - 1;
        
        string text;
        if (haveRewardVideo)
        {
            // Integer Random.Range excludes the upper bound, so the offer is 45 to 75 coins.
            coinsNum = Random.Range(45, 76);
            text = string.Format("Get <size=60><sprite=\"Default Sprite Asset\" name=\"Default Sprite Asset_13\">{0}</size>", coinsNum);
        }
        else 
        { 
            // "Finish" once the user has completed every level, otherwise "Next".
            text = CUtils.isUserCompleteAllLevel() ? "Finish" : "Next";
        }

        mNextButton.GetComponentInChildren<TextMeshProUGUI>().SetText(text);
        // The child "Image" is shown only alongside the video offer.
        mNextButton.transform.Find("Image").gameObject.SetActive(haveRewardVideo);

        // Bounces the button to full scale over 0.8 seconds; only then are its Animator and the
        // separate next text enabled.
        mNextButton.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.8f).SetEase(Ease.OutBounce).OnComplete(delegate () 
        {
            mNextButton.GetComponent<Animator>().enabled = true;
            mNextText.SetActive(haveRewardVideo);
        });

        if (haveRewardVideo)
        {
            GaAnalyticsV4.SendGAData("LevelCompleteRewardVideo", "ShowLevelCompleteRewardVideoButton", string.Empty);
        }
    }

    /// <summary>
    /// Chapters 1 and 2 give 25 coins, chapter 3 gives 35, and every other value, including 0 or
    /// negatives, gives 45.
    /// </summary>
    private int GetCoinsCount(int chapter) 
    {
        int mReward = 0;
        switch (chapter)
        {
            case 1:
            case 2:
                mReward = 25;
                break;
            case 3:
                mReward = 35;
                break;
            default:
                mReward = 45;
                break;
        }
        return mReward;
    }

    public void OnNectClicked()
	{
        // When a challenge can be offered, the video (if any) starts and the challenge dialog is
        // stacked on top. Otherwise the next scene loads directly.
        if (LevelModeUtil.GetSingleton().IsCanShowChallege())
        {
            if (haveRewardVideo)
            {
                GaAnalyticsV4.SendGAData("LevelCompleteRewardVideo", "ClickLevelCompleteRewardVideoButton", string.Empty);
                AdController.Instance.ShowGetCoinsRewardVideo(placeId, coinsNum);
            }
            else 
            {
                Sound.instance.PlayButton(Sound.Button.Default);
            }
            DialogController.instance.ShowDialog(DialogType.Challenge, DialogShow.STACK);
        }
        else 
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            GetRewardVideoGotoNext();
        }
    }

    private void GetRewardVideoGotoNext() 
    {
        if (haveRewardVideo)
        {
            // The last level of a chapter goes to the world scene, any other level to the game
            // scene. The video is shown only after the scene finishes loading.
            CUtils.LoadScene((level == numLevels - 1) ? Const.SceneIndex.WORLD_SCENE : Const.SceneIndex.GAME_SCENE, false, delegate ()
            {
                GaAnalyticsV4.SendGAData("LevelCompleteRewardVideo", "ClickLevelCompleteRewardVideoButton", string.Empty);
                AdController.Instance.ShowGetCoinsRewardVideo(placeId, coinsNum);
            });
        }
        else
        {
            CUtils.LoadScene((level == numLevels - 1) ? Const.SceneIndex.WORLD_SCENE : Const.SceneIndex.GAME_SCENE, false, null);
            // The interstitial is shown only when the finished level is not the chapter's final
            // one.
            if ((level + 1) < numLevels)
            {
                AdController.Instance.ShowInterstitial("2", null, true);
            }
        }
    }

    public void OnNextTextClicked()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        if (LevelModeUtil.GetSingleton().IsCanShowChallege())
        {
            // The challenge dialog gets OnLoadNext as its continue action, so the scene load
            // happens after it.
            LevelModeUtil.GetSingleton().OnNextClickAction = OnLoadNext;
            DialogController.instance.ShowDialog(DialogType.Challenge, DialogShow.STACK);
        }
        else
        {
            OnLoadNext();
        }
    }

    private void OnLoadNext() 
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        CUtils.LoadScene((level == numLevels - 1) ? Const.SceneIndex.WORLD_SCENE : Const.SceneIndex.GAME_SCENE, false, null);
        if ((level + 1) < numLevels)
        {
            AdController.Instance.ShowInterstitial("2", null, true);
        }
    }

    private void CheckFreeGiftActicity()
    {
        // The free-gift counter advances only when it is not -1, is below its last reward level,
        // and the finished level was the furthest unlocked.
        if (Prefs.freeGiftProcess != -1 && Prefs.freeGiftProcess < Prefs.freeGiftLastRewardLevel)
        {
            if (isLastLevel) 
            {
                Prefs.freeGiftProcess++;
            }
        }
    }
    
    public override void Close()
    {
        // The double-coin popup must be dismissed first; otherwise closing acts like tapping the
        // next text.
        if (doubleRewardShow)
        {
            Debug.Log("GameCompletedDialog: I can't close, because doubleCoinReward is show.");
        }
        else 
        {
            OnNextTextClicked();
        }
    }

    private void OnDestroy()
    {
        // Drops the "rateEnd" listeners, whose delegates refer to this dialog.
        EventCenter.RemoveEventListener("rateEnd");
    }
}
