/*
 * Runs a coin-reward popup. Show takes a base amount and a source, then either grants the amount
 * at once or offers a rewarded video that multiplies it, with a close button that grants the base
 * amount instead. Every grant runs through the CoinsReward child's StartReward animation, and its
 * completion callback ends in Destroy, which fires mOnClosed, hides the coin background and
 * removes the popup. HasRewarded lets only one grant start per popup, and mHasClaimVideo stops the
 * video offer from being made twice. Each grant also sends a gold-coin analytics event keyed by
 * the source.
 */
using UnityEngine;
using UnityEngine.UI;
using Stores;

public class DoubleCoinReward : MonoBehaviour
{
    [SerializeField]
    private GameObject RewardVideoBtn;
    [SerializeField]
    private GameObject mCloseButton;
    public GameObject coinRewardParent;
    public GameObject coinRewardPrefab;
    [HideInInspector]
    public int claimQuantity = 25;
    [HideInInspector]
    public CoinsReward mCoinsReward;
    /// <summary>
    /// Set once the video has been requested. CanShowDoubleButton then returns false, so a later
    /// Show on this popup skips the video offer.
    /// </summary>
    private bool mHasClaimVideo;
    /// <summary>
    /// Video multiplier chosen in ShowClaimVideoButton. It stays 0 until then, and
    /// OnClaimButtonClicked passes it both to the ad request and to StartReward on success.
    /// </summary>
    private int multiple;
    public delegate void OnClosed(); 
    /// <summary>
    /// Invoked by Destroy just before the popup is removed, whichever path led there.
    /// </summary>
    public OnClosed mOnClosed;
    /// <summary>
    /// Set once a grant has started or finished. After that, OnCloseClicked only destroys the popup
    /// and never pays the base amount again.
    /// </summary>
    private bool HasRewarded;
    private DoubleTypeSource mFromType;
    public enum DoubleTypeSource
    {
        FromGameCompleted,//游戏章节完成
        FromExtraWorld,//额外单词
        FirstReward,//直接按钮奖励
        FreeGiftReward,//free gift
    }
    /// <summary>
    /// Puts the canvas on the main camera and creates the CoinsReward child if Show has not already
    /// done so.
    /// </summary>
    void Start()
    {
        this.GetComponent<Canvas>().worldCamera = Camera.main;
        this.GetComponent<Canvas>().sortingOrder = 1;
        if (mCoinsReward == null)
        {
            GameObject go = GameObject.Instantiate(coinRewardPrefab);
            go.transform.SetParent(coinRewardParent.transform);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
            mCoinsReward = go.GetComponent<CoinsReward>();
        }
    }
    /// <summary>
    /// Repeats the creation step because Show can be called right after Instantiate, before Unity
    /// has run Start. FirstReward never offers a video. Other sources offer it only when
    /// CanShowDoubleButton allows and otherwise grant the base amount at once. The multiple
    /// argument is only used for FreeGiftReward.
    /// </summary>
    public void Show(int claimQuantity, DoubleTypeSource fromType, int multiple = 1)
    {
        this.claimQuantity = claimQuantity;
        mFromType = fromType;
        if (mCoinsReward == null)
        {
            GameObject go = GameObject.Instantiate(coinRewardPrefab);
            go.transform.SetParent(coinRewardParent.transform);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
            mCoinsReward = go.GetComponent<CoinsReward>();
        }
        mCoinsReward.SetCoinsCount(claimQuantity);
        if (fromType == DoubleTypeSource.FreeGiftReward)
        {
            GaAnalyticsV4.SendGAData("ShowFreeGiftPage", "ShowFreeGiftPage", string.Empty);
        }

        if (fromType == DoubleTypeSource.FirstReward)
        {
            ShowReward();
        }
        else
        {
            if (CanShowDoubleButton())
            {
                ShowClaimVideoButton(claimQuantity, fromType, multiple);
            }
            else
            {
                ShowReward();
            }
        }

    }

    /// <summary>
    /// Grants the base amount at once and leaves no buttons to press. When the animation ends,
    /// OnMoveComplete closes the popup. FirstReward has no analytics case here.
    /// </summary>
    private void ShowReward()
    {
        RewardVideoBtn.SetActive(false);
        mCloseButton.SetActive(false);
        HasRewarded = true;
        mCoinsReward.StartReward(claimQuantity, 1, OnMoveComplete);

        switch (mFromType)
        {
            case DoubleTypeSource.FromGameCompleted:
                AnalyticsUtils.SendGoldCoinChange(true, "GoldCoinAcquisition_ChapterComplete", claimQuantity, 0);
                break;

            case DoubleTypeSource.FromExtraWorld:
                AnalyticsUtils.SendGoldCoinChange(true, "GoldCoinAcquisition_BonusWords", claimQuantity, 0);
                break;

            case DoubleTypeSource.FreeGiftReward:
                AnalyticsUtils.SendGoldCoinChange(true, "GoldCoinAcquisition_FreeGift2", claimQuantity, 0);
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Requests the rewarded video. Its close callback grants claimQuantity times multiple on
    /// success or the base amount on failure. The matching analytics event reports the granted
    /// total, so 25 coins at 3x are sent as 75 with multiple 3.
    /// </summary>
    public void OnClaimButtonClicked()
    {
        // Stays null for every source except FreeGiftReward.
        string source = null;

        if (mFromType == DoubleTypeSource.FromExtraWorld)
        {
            GaAnalyticsV4.SendGAData("ClickBonusWordCliam*2", "ClickBonusWordCliam*2", string.Empty);
        }
        else if (mFromType == DoubleTypeSource.FromGameCompleted)
        {
            GaAnalyticsV4.SendGAData("ClickChapterCompleteCliam*2", "ClickChapterCompleteCliam*2", string.Empty);
        }
        else if (mFromType == DoubleTypeSource.FreeGiftReward)
        {
            source = AdAnalyticsUtils.GIFT;
            GaAnalyticsV4.SendGAData("ClickFreeGiftPage", "ClickFreeGiftPage_GetCoins", string.Empty);
        }
        AdController.Instance.ShowAndRequestRewardVideo("5", new ActionListener
        {
            OnClose = (isSuccess) =>
            {
                mCloseButton.SetActive(false);
                Debug.Log("DoubleCoinsReward OnClaimButtonClicked success = " + isSuccess);
                if (isSuccess)
                {
                    // Set before the animation starts (here and for the base amount below), so a
                    // close or Escape during it destroys the popup instead of granting again.
                    HasRewarded = true;
                    mCoinsReward.StartReward(claimQuantity, multiple, OnMoveComplete);
                }
                else
                {
                    Debug.Log("purchaser user close to see RewardVideo failed");
                    HasRewarded = true;
                    mCoinsReward.StartReward(claimQuantity, 1, OnMoveComplete);
                }

                switch (mFromType)
                {
                    case DoubleTypeSource.FromGameCompleted:
                        if (isSuccess)
                        {
                            AnalyticsUtils.SendGoldCoinChange(true, "GoldCoinAcquisition_ChapterCompleteVideo", claimQuantity * multiple, multiple);

                        }
                        else
                        {
                            AnalyticsUtils.SendGoldCoinChange(true, "GoldCoinAcquisition_ChapterComplete", claimQuantity, 0);
                        }
                        break;

                    case DoubleTypeSource.FromExtraWorld:
                        if (isSuccess)
                        {
                            AnalyticsUtils.SendGoldCoinChange(true, "GoldCoinAcquisition_BonusWordsVideo", claimQuantity * multiple, multiple);

                        }
                        else
                        {
                            AnalyticsUtils.SendGoldCoinChange(true, "GoldCoinAcquisition_BonusWords", claimQuantity, 0);
                        }
                        break;

                    case DoubleTypeSource.FreeGiftReward:
                        if (isSuccess)
                        {
                            AnalyticsUtils.SendGoldCoinChange(true, "GoldCoinAcquisition_FreeGift2Video", claimQuantity * multiple, multiple);
                        }
                        else
                        {
                            AnalyticsUtils.SendGoldCoinChange(true, "GoldCoinAcquisition_FreeGift2", claimQuantity, 0);
                        }
                        break;

                    default:
                        break;
                }
            }
        }, source, multiple);
        // Hidden right after the request so the video cannot be asked for twice. The close button
        // stays up until the ad callback hides it.
        RewardVideoBtn.SetActive(false);
        mHasClaimVideo = true;
    }
    private void OnMoveComplete()
    {
        Debug.Log("ExtraWordCoinRewardDialog OnMoveComplete!");
        HasRewarded = true;
        OnCloseClicked();
    }

    /// <summary>
    /// True only if the ad controller reports a video ready and this popup has not already
    /// requested one.
    /// </summary>
    private bool CanShowDoubleButton()
    {
        bool show = AdController.Instance.CheckRewardVideoCanShow("5");
        if (show && !mHasClaimVideo)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// FreeGiftReward uses the caller's multiple, and other sources use GetMultiple. The video
    /// button is shown only for a multiple above 1. Otherwise only the close button is offered, and
    /// closing pays the base amount. Example: FromExtraWorld with 25 coins gives multiple 3 and a
    /// label showing 3 and 75.
    /// </summary>
    private void ShowClaimVideoButton(int claimCoins, DoubleTypeSource fromType, int mutiples = 1)
    {
        mCloseButton.SetActive(true);
        if (fromType == DoubleTypeSource.FreeGiftReward)
        {
            multiple = mutiples;
        }
        else
        {
            multiple = GetMultiple(fromType);
        }
        if (multiple > 1)
        {
            RewardVideoBtn.SetActive(true);
            string changeReward = string.Format("Get {0}x coins\n<sprite=\"Default Sprite Asset\" name=\"Default Sprite Asset_13\"> {1}", multiple, multiple * claimCoins);
            RewardVideoBtn.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = changeReward;

            ITweenUtils.Instance.DoPunchScale(RewardVideoBtn, new Vector3(0.3f, 0.3f, 1f), 1f, iTween.EaseType.easeOutElastic, this.gameObject, "DoBreathingAni");
        }
        if (fromType == DoubleTypeSource.FromExtraWorld)
        {
            GaAnalyticsV4.SendGAData("ShowBonusWordCliam*2Page", "ShowBonusWordCliam*2Page", string.Empty);
        }
    }

    /// <summary>
    /// Enables the button's Animator. It is public and named as the target in the punch-scale call
    /// in ShowClaimVideoButton.
    /// </summary>
    public void DoBreathingAni()
    {
        RewardVideoBtn.GetComponent<Animator>().enabled = true;
    }

    /// <summary>
    /// Gives 3 for FromExtraWorld and FromGameCompleted and 1 for any other source.
    /// </summary>
    private int GetMultiple(DoubleTypeSource fromType)
    {
        int multiples;
        switch (fromType)
        {
            case DoubleTypeSource.FirstReward:
                multiples = 1;
                break;
            case DoubleTypeSource.FromExtraWorld:
                multiples = 3;
                break;
            case DoubleTypeSource.FromGameCompleted:
                multiples = 3;
                break;
            default:
                multiples = 1;
                break;
        }
        return multiples;
    }

    /// <summary>
    /// Handles both the close button and Escape. Before any grant, it pays the base amount and
    /// destroys the popup when that animation ends. Once a grant has begun, it destroys the popup
    /// at once.
    /// </summary>
    public void OnCloseClicked()
    {
        if (!HasRewarded)
        {
            HasRewarded = true;
            mCloseButton.SetActive(false);
            RewardVideoBtn.SetActive(false);
            mCoinsReward.StartReward(claimQuantity, 1, Destroy);

            switch (mFromType)
            {
                case DoubleTypeSource.FromGameCompleted:
                    AnalyticsUtils.SendGoldCoinChange(true, "GoldCoinAcquisition_ChapterComplete", claimQuantity, 0);
                    break;

                case DoubleTypeSource.FromExtraWorld:
                    AnalyticsUtils.SendGoldCoinChange(true, "GoldCoinAcquisition_BonusWords", claimQuantity, 0);
                    break;

                case DoubleTypeSource.FreeGiftReward:
                    AnalyticsUtils.SendGoldCoinChange(true, "GoldCoinAcquisition_FreeGift2", claimQuantity, 0);
                    break;

                default:
                    break;
            }
        }
        else
        {
            Destroy();
        }
    }

    /// <summary>
    /// Runs mOnClosed first, then hides the coin background if the CoinsReward child exists, then
    /// destroys the popup's GameObject.
    /// </summary>
    private void Destroy()
    {
        if (mOnClosed != null)
        {
            mOnClosed();
        }
        if (mCoinsReward != null)
        {
            mCoinsReward.HideCoinsBg();
        }
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Escape acts like the close button on each frame it is pressed.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnCloseClicked();
        }
    }
}
