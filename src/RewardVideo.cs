/*
 * Button that appears only while a rewarded video for placement "4" can be shown. Readiness is
 * checked in Start, whenever AdController raises ShownRewardVideo, and every 5 seconds from Update
 * while the button is hidden. While the button is visible, a shine effect fades and rotates every
 * 5 seconds. Clicking sends analytics, requests the coin video and hides the button, so polling
 * resumes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RewardVideo : MonoBehaviour
{
    [SerializeField] private GameObject mShineVideo;
    [SerializeField] private Button mRewardVideo;

    private string placeId;
    private float timeInterval = 0;
    private bool needStart = true;

    private void Start()
    {
        placeId = "4";
        mRewardVideo.onClick.AddListener(WatchVideoClicked);
        // Paired with the unsubscribe in OnDestroy.
        AdController.Instance.ShownRewardVideo += CheckRewardVideoIsLoad;
        CheckRewardVideoIsLoad();
    }

    private void OnDestroy()
    {
	    AdController.Instance.ShownRewardVideo -= CheckRewardVideoIsLoad;
	    CancelInvoke();
    }

	private void Update()
    {
        // needStart is true only while the button is hidden, so polling stops once a video is
        // available.
        if (needStart)
        {
            timeInterval += Time.deltaTime;
            if (timeInterval >= 5)
            {
                timeInterval = 0;
                CheckRewardVideoIsLoad();
            }
        }
    }

    private void ShowHintAnim()
    {
	    // Skipped during the guide, although InvokeRepeating keeps calling it.
	    if (QSingleton<GameData>.Instance().isInGuide)
		    return;

		mShineVideo.SetActive(true);
        // Alpha is set to 0 instantly, fades to 1 over 1 s, then back to 0 over 1 s. Meanwhile
        // iTween turns the shine -60 degrees over 2 s, and OnLightRotateComplete then hides it.
        mShineVideo.GetComponent<Image>().DOFade(0, 0);
        mShineVideo.GetComponent<Image>().DOFade(1, 1).OnComplete(() =>
        {
            mShineVideo.GetComponent<Image>().DOFade(0, 1);
        });
        iTween.RotateAdd(mShineVideo,
            iTween.Hash("z", -60, "time", 2f, "oncomplete", "OnLightRotateComplete", "oncompletetarget", gameObject));
    }

    private void CheckRewardVideoIsLoad()
    {
        var canPlay = AdController.Instance.CheckRewardVideoCanShow(placeId);
        Debug.Log("CheckRewardVideo canPlay: " + canPlay);
        if (canPlay)
        {
            needStart = false;
            mRewardVideo.gameObject.SetActive(true);
            // Cancels before InvokeRepeating so that repeated ready checks do not stack several
            // shine timers.
            CancelInvoke();
            InvokeRepeating("ShowHintAnim", 5, 5);
        }
        else
        {
            needStart = true;
            NoADDismissUI();
        }
    }

    private void NoADDismissUI()
    {
        mRewardVideo.gameObject.SetActive(false);
	    CancelInvoke();
	    mShineVideo.SetActive(false);
    }

    private void OnLightRotateComplete()
    {
        mShineVideo.SetActive(false);
    }

    private void WatchVideoClicked()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
		var mode = LevelModeUtil.GetSingleton().currentLevelMode;
		var gaAction = "ClickRewardVideo";
		if (mode == LevelMode.Challenger)
		{
			gaAction = "ClickRewardVideo_ChallengePage";
		}
		GaAnalyticsV4.SendGAData("ClickRewardVideo", gaAction, AnalyticsUtils.GetLevelMessage(mode));
        AdController.Instance.ShowGetCoinsRewardVideo(placeId, 0);
		needStart = true;
        NoADDismissUI();
    }
}
