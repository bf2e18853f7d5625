/*
 * Central ad singleton. On Start it initialises Unity Ads and AdConfigManager, then requests the
 * in-game banner and five reward-video places. Each place id gets one AdWrapper, kept in
 * adWrapperDic and created lazily by UseAdManager, which also swaps in the listeners passed for
 * each call. Interstitials and banners are gated on ads-removed status, network and level
 * progress; reward videos are gated on network and a cached ad. Focus changes drive the
 * interstitial on place "1": losing focus requests it, and regaining focus after at least
 * InterstitialADTimeInterval minutes shows it, unless hasAdShow says the focus loss came from an
 * ad.
 */
using System;
using System.Collections.Generic;
using AdPlatform.strategy;
using UnityEngine;
using UnityEngine.Advertisements;
using WordGo.AdsManager;
using BaseAd;

public class AdController : MonoBehaviour
{
    /// <summary>
    /// 是否能输出Log
    /// </summary>
    static bool canShowAdLog = true;

    /// <summary>
    /// 插屏广告请求时间间隔（分钟）
    /// </summary>
    int InterstitialADTimeInterval = 2;
    /// <summary>
    /// 切换到其他App时的时间，初始时间为0，表示程序开始执行的那一刻
    /// </summary>
    TimeSpan t_focusBack = TimeSpan.Zero;
    /// <summary>
    /// 正常游戏后呀台时的时间
    /// </summary>
    TimeSpan t_focusMove;
    /// <summary>
    /// 最后一次关闭广告的时间
    /// </summary>
    public DateTime lastCloseAdDateTime = new DateTime(1970, 1, 1, 0, 0, 0);

    /// <summary>
    /// One wrapper per place id, filled by CreateNewAd; nothing in this class removes entries.
    /// </summary>
    Dictionary<string, AdWrapper> adWrapperDic;

    /// <summary>
    /// Set in Awake, so it is null until an AdController has woken, and if several exist the last
    /// one to wake wins.
    /// </summary>
    public static AdController Instance { get; private set; }

    /// <summary>
    /// 插屏展示次数
    /// </summary>
    public int InterstitialImpressions { get; private set; }

    /// <summary>
    /// banner 广告是否在正显示（除激励视频广告，另外两种都会改变其值）
    /// </summary>
    public bool BannerIsShow { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Guards Init so LoadSomeAd runs only once, even though both Start and IsExist call Init.
    /// </summary>
    bool isInited;

    void Start()
    {
        Init();
    }

    private void Init()
    {
        if (!isInited)
        {
            adWrapperDic = new Dictionary<string, AdWrapper>();
            // The second argument turns Unity Ads test mode off.
            Advertisement.Initialize("UNITY_ADS_GAME_ID", false);
            Advertisement.debugMode = false;

            AdConfigManager.init();
            // isInited must be true before LoadSomeAd runs. The banner request goes back through
            // IsExist, which would call Init again while the flag was still false.
            isInited = true;
            InterstitialImpressions = 0;
            BannerIsShow = false;
            LoadSomeAd();
        }
        else
        {
            Log("It's already initialized.");
        }
    }
    /// <summary>
    /// 加载一些广告，只在Start()时调用一次
    /// </summary>
    private void LoadSomeAd()
    {
        // The banner passes through CanShowInterstitialAndBanner with isInGame false, so on the
        // first world it needs level 6. The reward videos only need a network connection.
        RequestInGameBanner();
        
        RequestRewardVideo("4");
        RequestRewardVideo("5");
        RequestRewardVideo("7");
        RequestRewardVideo("8");
        RequestRewardVideo("6");
    }

    #region AD Manager
    /// <summary>
    /// 加载广告（不展示）
    /// </summary>
    /// <param name="placeId"></param>
    /// <param name="requestListenerWrapper"></param>
    private void LoadAd(string placeId, OnRequestListenerWrapper requestListenerWrapper = null, OnActionListener actionListener = null)
    {
        // Null listener arguments leave the wrapper's earlier listeners in place, because its
        // setters ignore null.
        UseAdManager(placeId, requestListenerWrapper, actionListener).LoadAD(this.gameObject);
    }

    /// <summary>
    /// 检查广告是否已经加载
    /// </summary>
    /// <param name="placeId"></param>
    /// <returns></returns>
    private bool IsAdLoad(string placeId)
    {
        // Side effect: when the place has no cache, this starts a new load, so every readiness
        // check also retries the request.
        AdWrapper adWrapper = UseAdManager(placeId);

        bool isAdLoaded = adWrapper.IsAdLoaded();
        Log("IsAdLoad = " + isAdLoaded + ", adWrapper.RequestState =" + adWrapper.RequestState);
        if (!isAdLoaded)
        {
            Log("This Ads is loadFailure, so can do request it again");
            LoadAd(placeId);
        }
        return isAdLoaded;
    }

    /// <summary>
    /// 展示广告
    /// </summary>
    /// <param name="placeId"></param>
    /// <param name="requestListener"></param>
    /// <param name="actionListener"></param>
    private void ShowAd(string placeId, string placeName, int multiple, OnActionListener actionListener = null)
    {
        // hasAdShow takes the show result. If the show fails, the wrapper calls onClose(false) on
        // the listener synchronously, before this returns.
        hasAdShow = UseAdManager(placeId, null, actionListener).ShowAD(gameObject, placeName, multiple);
    }
    /// <summary>
    /// 加载并展示广告（LoadAd + ShowAd）
    /// </summary>
    /// <param name="placeId"></param>
    /// <param name="requestListener"></param>
    /// <param name="actionListener"></param>
    private void LoadAndShowAd(string placeId, OnRequestListenerWrapper requestListener = null, OnActionListener actionListener = null)
    {
        UseAdManager(placeId, requestListener, actionListener).LoadAndShowAD(this.gameObject);
    }
    /// <summary>
    /// 展示广告并进行下一个广告的加载
    /// </summary>
    /// <param name="placeId"></param>
    /// <param name="ActionListener"></param>
    private void ShowAdAndRequestNext(string placeId, string placeName, int multiple, ActionListener onActionListener = null)
    {
        if (onActionListener == null)
            onActionListener = new ActionListener();

        // Appended, not assigned, so the caller's own OnClose still runs. The reload happens on
        // every close, including the immediate close from a failed show.
        onActionListener.OnClose += (isSuccess) =>
        {
            LoadAd(placeId);
        };

        ShowAd(placeId, placeName, multiple, onActionListener);
    }

    /// <summary>
    /// 隐藏Banner广告
    /// </summary>
    /// <param name="placeId"></param>
    private void HideBannerAd(string placeId)
    {
        UseAdManager(placeId).hideBanner(placeId);

        // Cleared whether or not a banner was actually visible.
        BannerIsShow = false;
    }

    /// <summary>
    /// 是否发生了形成广告
    /// </summary>
    /// <returns></returns>
    public bool HasAdShow()
    {
        return hasAdShow;
    }


    /// <summary>
    /// 查看需要使用的AdWrapper是否在列表中
    /// </summary>
    /// <param name="placeId"></param>
    /// <returns></returns>
    private bool IsExist(string placeId)
    {
        // Lazily initialises, so a public call made before Start still gets a dictionary.
        if (adWrapperDic == null || !isInited)
        {
            Init();
        }
        return adWrapperDic.ContainsKey(placeId);
    }

    /// <summary>
    /// 创建新的AdWrapper
    /// </summary>
    /// <param name="placeId"></param>
    /// <returns></returns>
    private AdWrapper CreateNewAd(string placeId, OnRequestListenerWrapper requestListenerWrapper = null, OnActionListener actionListener = null)
    {
        AdWrapper adWrapper = new AdWrapper(placeId).SetRequestListenerWrapper(requestListenerWrapper).SetActionListener(actionListener);
        // Dictionary.Add throws on a duplicate key. UseAdManager only reaches this when IsExist
        // reported the key absent.
        adWrapperDic.Add(placeId, adWrapper);
        return adWrapper;
    }

    /// <summary>
    /// 使用对应的AdWrapper
    /// </summary>
    /// <param name="placeId"></param>
    /// <returns></returns>
    private AdWrapper UseAdManager(string placeId, OnRequestListenerWrapper requestListenerWrapper = null, OnActionListener actionListener = null)
    {
        // Reuses the cached wrapper for the place and replaces only the listeners given as
        // non-null.
        return IsExist(placeId) ? adWrapperDic[placeId].SetRequestListenerWrapper(requestListenerWrapper).SetActionListener(actionListener)
                                : CreateNewAd(placeId, requestListenerWrapper, actionListener);
    }
    #endregion

    #region control
    /// <summary>
    /// 是否能展示插屏和Banner
    /// </summary>
    /// <returns></returns>
    private bool CanShowInterstitialAndBanner(bool isInGame = false)
    {
        Log("Check can show Interstitial and banner.");
        if (CUtils.IsAdsRemoved())
        {
            Log("Is ads removed.");
            return false;                                       // 广告被移除
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Log("No network.");
            return false;                           // 没有连接网络
        }
        // The level threshold applies only while both world and sub-world are below 1. For
        // example, world 0, sub-world 0, level 5 passes in game (needs 5) but fails outside it
        // (needs 6).
        if (Prefs.unlockedWorld < 1 && Prefs.unlockedSubWorld < 1)
        {
            if (Prefs.unlockedLevel < (isInGame ? 5 : 6))                           // 游戏开始6关后才能触发
            {
                Log("Level locked, The highest level " + Prefs.unlockedWorld + Prefs.unlockedSubWorld + Prefs.unlockedLevel + ".");
                return false;
            }
        }
        return true;
    }
    #endregion

    #region APIs

    #region Private内部API
    /// <summary>
    /// 打印广告打印
    /// </summary>
    /// <param name="message"></param>
    /// <param name="subName"></param>
    public static void Log(string message, string subName = null)
    {
        if (canShowAdLog)
        {
            // With subName "RewardVideo" this prints "AdController - RewardVideo: message".
            // Without subName it prints "AdController: message".
            Debug.LogFormat("AdController{0}: {1}", subName != null ? " - " + subName : null, message);
        }
    }

    #endregion

    #region Interstitial
    /// <summary>
    /// 请求插屏广告
    /// </summary>
    public void RequestInterstitial(string placeId, OnRequestListenerWrapper requestListenerWrapper = null)
    {
        if (!CanShowInterstitialAndBanner())
            return;

        // Uses the out-of-game threshold, because the isInGame argument is left at its default.
        LoadAd(placeId, requestListenerWrapper);
    }

    /// <summary>
    /// 展示插屏广告
    /// </summary>
    public void ShowInterstitial(string placeId, ActionListener actionListener = null, bool isInGame = false)
    {

        if (!CanShowInterstitialAndBanner(isInGame))
        {
            if(actionListener != null)
            {
                // Callers waiting on the listener are told of a failed close at once, so they can
                // carry on without an ad.
                actionListener.onClose(false);
            }
            return;
        }

        if (!IsAdLoad(placeId))
        {
            if (actionListener != null)
            {
                actionListener.onClose(false);
            }
            return;
        }

        if (actionListener == null)
            actionListener = new ActionListener();

        // Impressions and hasAdShow change only when the platform reports the ad as shown, not
        // when ShowAd is merely attempted.
        actionListener.OnShow += () =>
        {
            InterstitialImpressions++;
            hasAdShow = true;
        };

        // No place name and a multiple of 1, so the analytics get an empty multiple label.
        ShowAd(placeId, null, 1, actionListener);
    }

    /// <summary>
    /// 请求并展示插屏广告
    /// </summary>
    public void RequestAndShowInterstitial(string placeId)
    {
        if (!CanShowInterstitialAndBanner())
            return;

        // Loads and shows in one call with no cache check. The impression counter is handled the
        // same way as in ShowInterstitial.
        LoadAndShowAd(placeId,
            actionListener: new ActionListener
            {
                OnShow = () =>
                {
                    InterstitialImpressions++;
                    hasAdShow = true;
                }
            });
    }
    #endregion

    #region Banner
    /// <summary>
    /// 请求container内的广告
    /// </summary>
    public void RequestInGameBanner(bool isInGame = false)
    {
        // Place "3" is the banner; HideInGameBanner hides the same id.
        var placeId = "3";
        if (!CanShowInterstitialAndBanner(isInGame))
            return;
        LoadAndShowAd(placeId,requestListener: new RequestListenerWrapper
        {
            OnRequestFailure = () =>
             {
                 // Failure is only logged here; no new request is made from this callback.
                 Log("Banner广告请求失败，等待再次发出请求。");
             }
        }, actionListener: new ActionListener()
        {
            OnShow = () =>
            {
                BannerIsShow = true;
                Log("Banner广告展示成功。");
            }
        });
    }

    /// <summary>
    /// 隐藏container内的广告
    /// </summary>
    public void HideInGameBanner()
    {
        HideBannerAd("3");
    }
    #endregion

    #region RewardVideo
    /// <summary>
    /// 请求奖励视频
    /// </summary>
    /// <param name="placeId">广告位</param>
    public void RequestRewardVideo(string placeId)
    {
        Log("Request rewardVideo.");
        // Unlike interstitials, reward videos skip the ads-removed and level checks.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Log("No network.");
            return;
        }

        LoadAd(placeId);
    }
    /// <summary>
    /// 展示奖励视频
    /// </summary>
    /// <param name="placeId">广告位(Constants.VIDEO_PLACE_ID:视频广告；Constants.REWARD_PLACE_ID:VIP入口广告；)</param>
    /// <param name="actionListener">广告的回调</param>
    /// <param name="placeName">用作统计</param>
    public void ShowRewardVideo(string placeId, ActionListener actionListener, string placeName = null, int multiple = 1)
    {     
        // Returns the listener to use, with the close handler attached, or null after showing a
        // toast. The caller then reports onClose(false) itself.
        var actionListener_ = CheckRewardVideoCanShow(placeId, actionListener);
        if (actionListener_ == null)
        {
            if (actionListener != null)
            {
                actionListener.onClose(false);
            }
            return;
        }

        ShowAd(placeId, placeName, multiple, actionListener_);
    }
    /// <summary>
    /// 展示奖励视频广告（同时向服务器请求下一个奖励视频）
    /// </summary>
    /// <param name="placeId"></param>
    /// <param name="actionListener"></param>
    /// <param name="placeName">GA 统计参数</param>
    public void ShowAndRequestRewardVideo(string placeId, ActionListener actionListener, string placeName = null, int multiple = 1)
    {
        var actionListener_ = CheckRewardVideoCanShow(placeId, actionListener);
        if(actionListener_ == null)
        {
            if (actionListener != null)
            {
                actionListener.onClose(false);
            }
            return;
        }

        ShowAdAndRequestNext(placeId, placeName, multiple, actionListener_);
    }
    /// <summary>
    /// Checks network, then cache; the cache check may start a reload. Only when both pass does it
    /// attach the shared close handler.
    /// </summary>
    private ActionListener CheckRewardVideoCanShow(string placeId, ActionListener actionListener)
    {
        if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            Toast.instance.ShowMessage("Check your internet connection\nand try again");
            return null;
        }

        if (!IsAdLoad(placeId))
        {
            Toast.instance.ShowMessage("RewardVideo is not ready, please\nwait and try again");
            return null;
        }

        if (actionListener == null)
            actionListener = new ActionListener();

        // Runs on every close of a reward video that passed the checks, rewarded or not, including
        // the immediate close after a failed show.
        actionListener.OnClose += (isSuccess) =>
        {
            if (ShownRewardVideo != null)
                ShownRewardVideo();

            if (!isSuccess)
            {
                Toast.instance.ShowMessage("Something went wrong, you\ndidn't get the reward");
            }
        };

        return actionListener;
    }

    /// <summary>
    /// Same two checks without toasts or listeners, for UI that only needs to know readiness; it
    /// still triggers a reload when there is no cache.
    /// </summary>
    public bool CheckRewardVideoCanShow(string placeId)
    {
        if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            Log("No network, placeId = " + placeId, "RewardVideo");
            return false;
        }

        if (!IsAdLoad(placeId))
        {
            Log("No cache, placeId = " + placeId, "RewardVideo");
            return false;
        }
        return true;
    }
    /// <summary>
    /// Raised from the close handler attached in CheckRewardVideoCanShow, before the no-reward
    /// toast.
    /// </summary>
    public event Action ShownRewardVideo;
    #endregion

    /// <summary>
    /// Set by ShowAd and by interstitial OnShow handlers, and cleared on the next focus gain. This
    /// lets the return from an ad skip the interstitial check.
    /// </summary>
    bool hasAdShow = false;

    private void OnApplicationFocus(bool focus)
    {
        if (focus == false) //离开
        {
            // Stored as ticks since DateTime's zero point, so the subtraction below gives the real
            // time away.
            t_focusMove = new TimeSpan(System.DateTime.Now.Ticks); //把离开时间先记下来
            Log("Application leave");
            // Preloads the interstitial while away; it is still subject to the show gating.
            RequestInterstitial("1");
        }
        else
        {
            // Focus returning right after an ad is treated as the ad closing, so the flag is
            // consumed and nothing else happens.
            if (HasAdShow())
            {
                Log("Just showing the AD.");
                hasAdShow = false;
                return;
            }
            if (!isInited)
            {
                Log("Initialization is not complete.");
                return;
            }
            t_focusBack = new TimeSpan(System.DateTime.Now.Ticks); //把回的时间记录下来
            // Duration makes the gap positive. If focus returns with no earlier loss, t_focusMove
            // is still zero and the gap is the whole of Now.Ticks, which passes the interval
            // check.
            TimeSpan t_move = t_focusBack.Subtract(t_focusMove).Duration();
            Log("Application open after minute: " + t_move.TotalMinutes);
            // With an interval of 2, an absence of 1.5 minutes returns here, while 3 minutes goes
            // on to the interstitial.
            if ((t_move.TotalMinutes) < InterstitialADTimeInterval)
            {
                return;
            }
            else
            {
                // lastCloseAdDateTime is public and is not written in this class. At its 1970
                // default, this check always passes.
                if (System.DateTime.Now.Subtract(lastCloseAdDateTime).Duration().TotalSeconds < 1) //广告播放在1秒内
                {
                    Log("The last AD didn't last a second.");
                    return;
                }
                ShowInterstitial("1");
            }
        }
    }

    #region Ad Coins Videos
    /// <summary>
    /// Held until the reward dialog reads it through GetRewardVideoCoinsNum, which resets it to 0,
    /// so the value is read once.
    /// </summary>
    int coinsNum = 0;
    public void ShowGetCoinsRewardVideo(string placeId, int coinsNum = 0)
    {
        this.coinsNum = coinsNum;
        ShowAndRequestRewardVideo(placeId,
           actionListener: new ActionListener
           {
               OnClose = (isSuccess) =>
               {
                   if(isSuccess)
                   {
                       // The coins dialog opens only on a rewarded close.
                       DialogController.instance.ShowDialog(DialogType.CoinsReward, DialogShow.OVER_CURRENT);
                   }
               }
           });
    }
    public int GetRewardVideoCoinsNum()
    {
        int num = coinsNum;
        coinsNum = 0;
        return num;
    }
    #endregion

    #endregion

}
