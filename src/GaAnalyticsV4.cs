/*
 * Wraps the Google Analytics v4 Unity tracker behind static calls and defines the category, action
 * and label strings used across the game. The first static call creates a persistent GameObject
 * carrying this component. Its Awake instantiates the GAv4 prefab from Resources and keeps the
 * tracker found on it. SendGAData, LogTiming and SendGaSceneName each reach that tracker through
 * GetInstance, log the hit to the Unity console and forward it as an event, timing or screen hit.
 * Several strings are format patterns that callers fill with string.Format, and some names
 * duplicate constants in AppsFlyerControl.
 */
using UnityEngine;
using System;

public class GaAnalyticsV4 : MonoBehaviour
{

    /// <summary>
    /// Unlike the const strings below, these two are static fields, so their values are read at run
    /// time rather than copied into callers at compile time.
    /// </summary>
    public static string CATEGORY_AD_IMPRESSIONS = "Ad Impressions";
    public static string CATEGORY_AD_CLICKS = "Ad Clicks";

    #region KAct
    //FreeCoinVideo分16组
    //Action 
    //WG_原生_原声_【CreativeID】_波动出强特<9宫格消除+场景>_Show
    //WG_原生_原声_【CreativeID】_波动出强特<9宫格消除+场景>_Click
    
    public const string ACTION_ADSDK_SHOW = "WG_{0}_{1}_{2}_Show";
    /// <summary>
    /// Takes three placeholders, e.g. a, b and c give WG_a_b_c_Click; the AppsFlyerControl constant
    /// of the same name takes four.
    /// </summary>
    public const string ACTION_ADSDK_CLICK = "WG_{0}_{1}_{2}_Click";
    
    /// <summary>
    /// AppsFlyerControl's constant of the same name holds ShowCoinShopPage, so the two services get
    /// different strings for the shop page.
    /// </summary>
    public const string Category_CoinShop_Show = "ShowCoinShop";


    //TapcionClickBuyCoinsShop
    public const string Category_CoinShop_Click = "ClickCoinShop";

    //CoinsShopPurchaseSuccess
    public const string Category_CoinShop_PurchaseSuccess = "CoinShopPurchaseSuccess";

    //Label: currentVersion_currentPrimarykey_currencynum
    public const string Action_Shop_Click_Product = "ClickPrice{0}_{1}";

    //Label: currentVersion_currentPrimarykey_currencynum
    public const string Action_Shop_Click_LimiteProduct = "ClickLimitedPrice{0}_{1}";

    //点击返回
    public const string Action_Shop_Exit_ClickBack = "ClickBack";
    //点击X
    public const string Action_Shop_Exit_ClickCancel = "ClickCancel";


    //Label: currentVersion_currentPrimarykey_currencynum
    public const string Action_Shop_PurchaseSuccess_Product = "PurchaseSuccess_Price{0}_{1}";

    //Label: currentVersion_currentPrimarykey_currencynum
    public const string Action_Shop_PurchaseSuccess_LimiteProduct = "PurchaseSuccess_LimitedPrice{0}_{1}";

    //ShowPurchaseRemoveAdPage
    //ClickBuyRemoveAd
    //RemoveAdPurchased
    public const string Category_NoAd_InternerstitalAdShowAfter_Show = "ShowPurchaseRemoveAdPage";
    /// <summary>
    /// AnalyticsUtils sends this same text as a literal rather than through this constant, so
    /// editing one does not change the other.
    /// </summary>
    public const string Category_NoAd_InternerstitalAdShowAfter_Click = "ClickBuyRemoveAd";
    public const string Category_NoAd_InternerstitalAdShowAfter_Success = "RemoveAdPurchased";

    //ShowPurchaseLimitedPage
    //ClickBuyLimited
    //LimitedPurchased
    public const string Category_Promotion_Show = "ShowPurchaseLimitedPage";
    public const string Category_Promotion_Click = "ClickBuyLimited";
    public const string Category_Promotion_Success = "LimitedPurchased";

    //点击礼包关闭按钮
    public const string Action_Promotion_Cancel = "ClickBuyLimited_Cancel";

    //LuckySpin
    public const string Category_LuckySpin_Promotion_Show = "ShowPurchaseLuckySpinPage";
    public const string Category_LuckySpin_Promotion_Click = "ClickBuyLuckySpin";
    public const string Category_LuckySpin_Promotion_Success = "LuckySpinPurchased";

    /// <summary>
    /// 展示DailySpinner
    /// </summary>
    public const string Spin_Show = "ShowDailySpinnerPage";
    public const string Spin_Stop = "ClickDailySpinnerStop";
    public const string Spin_ShowCliamPage = "ShowDailySpinnerCliamPage";
    public const string Spin_CliamPageClick = "ClickDailySpinnerPage";

    //BonusPage

    public const string SpinClick1 = "ClickDailySpinnerCliam";

    public const string ShowDailySpinnerSpinPage = "ShowDailySpinnerSpinPage";
    public const string ClickDailySpinnerSpin = "ClickDailySpinnerSpin";
  
    public const string BonusWordPage_Show = "ShowBonusWordPage";
    public const string BonusWordPage_Close = "ClickBonusWordClose";
    public const string BonusWordPage_Claim = "ClickBonusWordCliam";
    /// <summary>
    /// The asterisk in these values is part of the event text, not a wildcard.
    /// </summary>
    public const string BonusWordPage_Claim2Show = "ShowBonusWordCliam*2Page";
    public const string BonusWordPage_Claim2Click = "ClickBonusWordCliam*2";
    public const string WatchRewardVideo = "WatchGetCoinsRewardVideo";
    public const string WatchRewardVidepSource_Main = "main";
    public const string WatchRewardVidepSource_CoinShop = "Coinshop";
    public const string WatchRewardVidepSource_Hint = "Hint";
    public const string WatchRewardVidepSource_BonusWord = "BonusWord";
    public const string WatchRewardVidepSource_Spin = "DailySpinner";
    public const string WatchRewardVidepSource_CapterComplete = "ChapterComplete";
    /// <summary>
    /// These three match the categories that SendUserData in AnalyticsUtils writes as literals.
    /// </summary>
    public const string BrillancesCore = "BrillancesCore";
    public const string LevelChapterTallest = "LevelChapterTallest";
    public const string GoldCoinsNumber = "GoldCoinsNumber";
    public const string ClaimNew200Coins = "ClaimNew200Coins";
    public const string ClickBonusWord = "ClickBonusWord";
    public const string ClickChangeQueue = "ClickChangeQueue";
    public const string LevelCompleted = "LevelCompleted";
    public const string TotalNumberCrossedWords = "TotalNumberCrossedWords";
    public const string ClickHint = "ClickHint";
    public const string ClickHint_ChallengePage = "ClickHint_ChallengePage";
    public const string ClickRewardVideo = "ClickRewardVideo";
    public const string ClickRewardVideo_ChallengePage = "ClickRewardVideo_ChallengePage";
    public const string ShowChapterCompletePage = "ShowChapterCompletePage";
    public const string ChapterCompletePageClaim2 = "ClickChapterCompleteCliam*2";
    public const string CATEGORY_NOTIFICATION_SHOW = "ShowNotificationDailySpin";
    public const string CATEGORY_NOTIFICATION_CLICK = "ClickNotificationDailySpin";

    //每关结算以及bonus结算时重播视频的
    public const string Category_LevelComplete_RewardVideo = "LevelCompleteRewardVideo";
    public const string Action_LevelComplete_RewardVideo_Button_Show = "ShowLevelCompleteRewardVideoButton";
    public const string Action_LevelComplete_RewardVideo_Button_Click = "ClickLevelCompleteRewardVideoButton";

    public const string Category_LuckySpin = "LuckySpin";
    public const string Action_LuckySpin_Icon_Show = "ShowLuckySpinIcon";
    public const string Action_LuckySpin_Icon_Click = "ClickLuckySpinIcon";
    /// <summary>
    /// These values contain a space before Button, and the strings are sent exactly as written.
    /// </summary>
    public const string Action_LuckySpin_RewardVideo_Button_Show = "ShowLuckySpinResult_RewardVideo Button";
    public const string Action_LuckySpin_RewardVideo_Button_Click = "ClickLuckySpinResult_RewardVideo Button";

    //LuckySpin
    public const string Label_LuckySpin_10coins = "10coins";
    public const string Label_LuckySpin_20coins = "20coins";
    public const string Label_LuckySpin_100coins = "100coins";
    public const string Label_LuckySpin_VideoHint = "VideoHint";
    //Special Level Complete
    //Screen/currentLevel, currentChapter
    public const string Screen_CustomLevel = "{0} - {1}";
    /// <summary>
    /// Screen_CustomLevel and Screen_ReplayLevel take two arguments, e.g. 3 and 7 give 3-7-Replay.
    /// Screen_SpecialLevel takes four and is the pattern GetLevelMessage fills after the Challenge
    /// prefix.
    /// </summary>
    public const string Screen_ReplayLevel = "{0}-{1}-Replay";
    public const string Screen_ChallengeLevel = "Challenge";
    public const string Screen_SpecialLevel = "Chapter_{0}_{1}_letter{2}_{3}";

    //挑战关卡挑战页
    public const string ChallengePage_Show = "ChallengePageShow";

    //Action
    public const string ChallengePage_Click = "ChallengePageClick";
    /// <summary>
    /// The challenge page actions share the ChallengePage_ prefix and pair with the
    /// ChallengePage_Click category above.
    /// </summary>
    public const string Action_ChallengePage_Cancel = "ChallengePage_Cancel";
    public const string Action_ChallengePage_Accept = "ChallengePage_Accept";
    public const string Action_ChallengePage_Success = "ChallengePage_Success";
    public const string Action_ChallengePage_failed = "ChallengePage_failed";
    public const string Action_ChallengePage_out_of_moves = "ChallengePage_out_of_moves";

    //挑战关卡结算页点击统计
    public const string Category_OutOfMoves_Click = "Click_OutOfMoves";

    //Label:
    public const string Action_OutOfMoves_ChallengePage = "ChallengePage";

    //Key
    public const string Label_coin = "coin";
    public const string Label_video = "video";

    public const string ShowNewUserCoin200 = "ShowNewUserCoin200";
    public const string ClickNewUserCoin200 = "ClickNewUserCoin200";

    /// <summary>
    /// Common_Show, Common_Click and Common_Popup are suffixes; Category_PictureHint_Popup shows
    /// how they combine with a category.
    /// </summary>
    public const string Common_Show= "Show";
    public const string Common_Click = "Click";
    public const string Common_Popup = "Popup";
    public const string Category_PictureHint = "PictureHint";
    /// <summary>
    /// Built at compile time from two other constants, so it reads PictureHintPopup and follows any
    /// change to either of them.
    /// </summary>
    public const string Category_PictureHint_Popup = Category_PictureHint + Common_Popup;

    //    Action:
    //    PictureHint_Revealed
    //    PictureHint_NotRevealed
    //    PictureHint_Video
    //    PictureHint_Coin

    public const string Action_PictureHint_NotRevealed = "PictureHint_NotRevealed";
    public const string Action_PictureHint_Revealed = "PictureHint_Revealed";
    public const string Action_PictureHint_Video = "PictureHint_Video";
    public const string Action_PictureHint_Coin = "PictureHint_Coin";
    public const string Action_PictureHint_Cancel = "PictureHint_Cancel";


    public const string GetFreeCoinPopup = "GetFreeCoinPopup";

    //Place
    public const string Action_GetFreeCoinPopup_CoinShop = "GetFreeCoinPopup_CoinShop";
    public const string Action_GetFreeCoinPopup_WordHint = "GetFreeCoinPopup_WordHint";
    public const string Action_GetFreeCoinPopup_PictureHint = "GetFreeCoinPopup_PictureHint";
    public const string Action_GetFreeCoinPopup_Challenge = "GetFreeCoinPopup_Challenge";
    /// <summary>
    /// The space inside this value is part of the action that is sent.
    /// </summary>
    public const string Action_GetFreeCoinPopup_Add2Steps= "GetFreeCoinPopup_add 2steps";

    //FreeGiftBox
    public const string Category_ShowFreeGiftBox = "ShowFreeGiftBox";
    /// <summary>
    /// FreeGiftPage is the page category; Action_ShowFreeGiftBox below takes a count, e.g. 3 gives
    /// ShowFreeGiftBox_3/8.
    /// </summary>
    public const string FreeGiftPage = "FreeGiftPage";
    //Action: showFreeGift + count(1,2,3,4,5,6,7,8)
    public const string Action_ShowFreeGiftBox = "ShowFreeGiftBox_{0}/8";
    public const string Action_ClickFreeGiftPage_GetCoins = "ClickFreeGiftPage_GetCoins";


    #endregion

    #region KKey
    //Key:GoldCoinAcquisition
    public const string Gategory_GoldCoinAcquisition = "GoldCoinAcquisition";

    //Action
    //通过购买获取
    public const string Action_Acquisition_Iap = "GoldCoinAcquisition_Iap";

    //通过看视频
    public const string Action_Acquisition_Video = "GoldCoinAcquisition_Video";
    public const string Action_Acquisition_VideoNew = "GoldCoinAcquisition_VideoNew";

    //通关
    public const string Action_Acquisition_CompleteVideo = "GoldCoinAcquisition_CompleteVideo";

    //Tapcin每日互动游戏
    public const string Action_Acquisition_DailySpinner = "GoldCoinAcquisition_DailySpinner";
    //幸运转盘中奖
    public const string Action_Acquisition_LuckySpinner = "GoldCoinAcquisition_LuckySpinner";
    //观看视频获得金币
    public const string Action_Acquisition_LuckySpinnerVideo = "GoldCoinAcquisition_LuckySpinnerVideo";

    //Tapcin小游戏
    public const string Action_Acquisition_BonusWords = "GoldCoinAcquisition_BonusWords";

    //Tapcin小游戏 观看视频获得币
    public const string Action_Acquisition_BonusWordsVideo = "GoldCoinAcquisition_BonusWordsVideo";
    //关卡获取
    public const string Action_Acquisition_CoinLevel = "GoldCoinAcquisition_CoinLevel";
    public const string Action_Acquisition_ButterflyLevel = "GoldCoinAcquisition_ButterflyLevel";

    //关卡通关Chapter
    public const string Action_Acquisition_ChapterComplete = "GoldCoinAcquisition_ChapterComplete";
    public const string Action_Acquisition_ChapterCompleteVideo = "GoldCoinAcquisition_ChapterCompleteVideo";

    //挑战关卡
    public const string Action_Acquisition_Challenge = "GoldCoinAcquisition_Challenge";

    //消除字母
    public const string Action_Acquisition_Combos = "GoldCoinAcquisition_Combos";
    public const string Action_Acquisition_NomalWords = "GoldCoinAcquisition_NomalWords";

    //Free  250coins
    //Label:梅花朵朵
    public const string Action_Acquisition_FreeGift1 = "GoldCoinAcquisition_FreeGift1";
    /// <summary>
    /// 领取Free Gift的十倍庆祝奖励
    /// </summary>
    public const string Action_Acquisition_FreeGift2 = "GoldCoinAcquisition_FreeGift2";
    /// <summary>
    /// 通过视频领取Free Gift 的十倍庆祝奖励
    /// </summary>
    public const string Action_Acquisition_FreeGift2Video = "GoldCoinAcquisition_FreeGift2Video";
    #endregion

    #region KKey
    /// <summary>
    /// AnalyticsUtils.SendGoldCoinChange writes this text as a literal category when isAcquisition
    /// is false, rather than referencing this constant.
    /// </summary>
    public const string Gategory_GoldCoinConsumption = "GoldCoinConsumption";
    #endregion

    #region KAction
    /// <summary>
    /// These consumption actions keep the GoldCoinConsumption_ prefix of their category, just as
    /// the acquisition actions keep GoldCoinAcquisition_.
    /// </summary>
    public const string Action_Consumption_Hint = "GoldCoinConsumption_Hint";
    public const string Action_Consumption_PictureHint = "GoldCoinConsumption_PictureHint";
    public const string Action_Consumption_Challenge = "GoldCoinConsumption_Challenge";
    public const string Action_Consumption_ChallengeContinue = "GoldCoinConsumption_ChallengeContinue";

    #endregion

    /// <summary>
    /// Holds the tracker component taken from the instantiated GAv4 prefab. It stays null if the
    /// prefab is not found, and every send method calls through it.
    /// </summary>
    GoogleAnalyticsV4 mGoogleAnalyticsV4;
    /// <summary>
    /// The single instance created by GetInstance; it is static so all the static send methods
    /// share one tracker.
    /// </summary>
    static GaAnalyticsV4 mGaAnalyticsInstance;

    /// <summary>
    /// Runs as soon as GetInstance adds the component, so the tracker is set up before GetInstance
    /// returns.
    /// </summary>
    void Awake()
    {
        // Prevents this component from instantiating the prefab a second time.
        if (mGoogleAnalyticsV4==null)
        {
            // Loads the prefab named GAv4 from a Resources folder. The as cast yields null if the
            // asset is missing or is not a GameObject, which leaves the tracker unset.
            GameObject GaObj = Resources.Load("GAv4") as GameObject;
            if (GaObj != null)
            {
                GameObject GaObjIns = GameObject.Instantiate(GaObj);
                // Only the GoogleAnalyticsV4 component of the clone is kept; GetComponent returns
                // null if the prefab lacks one.
                mGoogleAnalyticsV4 = GaObjIns.GetComponent<GoogleAnalyticsV4>();
                GaObjIns.name = "Analytics_GameGaV4";
            }
        }
    }

    /// <summary>
    /// GetInstance
    /// </summary>
    /// <returns></returns>
    private static GaAnalyticsV4 GetInstance()
    {
        // Creates the object lazily: the first send call builds it and later calls reuse it.
        // Unity's overloaded == also treats a destroyed instance as null, so a new one would then
        // be built.
        if (mGaAnalyticsInstance == null)
        {
            GameObject aGObject = new GameObject();
            aGObject.name = "Analytics_GaAnalyticsV4";
            aGObject.AddComponent<GaAnalyticsV4>();
            mGaAnalyticsInstance = aGObject.GetComponent<GaAnalyticsV4>();
            // DontDestroyOnLoad keeps this holder object across scene loads.
            DontDestroyOnLoad(aGObject);
        }
        return mGaAnalyticsInstance;
    }

    private static GoogleAnalyticsV4 GetGoogleAnalyticsV4()
    {
        // Returns the tracker held by the shared instance, creating both on first use.
        return GetInstance().mGoogleAnalyticsV4;
    }

    #region GoogleAnalyticsV4SendAppData
    /// <summary>
    /// 发送事件：带分类和标签的事件
    /// </summary>
    /// <param name="category">需要统计的事件</param>
    /// <param name="action">触发这件事发生的行为</param>
    /// <param name="label">字符或者字符组成的字符串</param>
    public static void SendGAData(string category, string action, string label, int value)
    {
        // Builds one event hit with all four fields, the value included, and writes the console
        // line after sending.
        GetGoogleAnalyticsV4().LogEvent(new EventHitBuilder().SetEventCategory(category).SetEventAction(action).SetEventLabel(label).SetEventValue(value));
        Debug.Log(string.Format("WordGA Event : ----------------------------------- =【{0}】-【{1}】-【{2}】-【{3}】", category, action, label, value));
    }


    /// <summary>
    /// 发送事件：带分类和标签的事件
    /// </summary>
    /// <param name="category">需要统计的事件</param>
    /// <param name="action">触发这件事发生的行为</param>
    /// <param name="label">字符或者字符组成的字符串</param>
    public static void SendGAData(string category, string action, string label)
    {
        Debug.Log(string.Format("WordGA Event : ----------------------------------- =【{0}】-【{1}】-【{2}】", category, action, label));
        // This overload calls the tracker's four-argument LogEvent with value 0 and writes the
        // console line before sending.
        GetGoogleAnalyticsV4().LogEvent(category, action, label, 0);
    }

    /// <summary>
    /// 发送事件：延时多长时间
    /// </summary>
    /// <param name="timingCategory">分类</param>
    /// <param name="timingInterval">时间差值</param>
    /// <param name="timingName"></param>
    /// <param name="timingLabel"></param>
    public static void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
    {
        // The interval is multiplied by 1000 before it reaches the tracker, e.g. 3 becomes 3000,
        // while the console line shows the unscaled 3.
        GetGoogleAnalyticsV4().LogTiming(timingCategory, timingInterval * 1000, timingName, timingLabel);
        Debug.Log(string.Format("WordGA Timing : ----------------------------------- =【{0}】-【{1}】-【{2}】-【{3}】", timingCategory, timingName, timingLabel, timingInterval));
    }


    #endregion

    #region GoogleAnalyticsV4SendAppScreen
    /// <summary>
    /// 发送统计场景：1.onAutoTrackScreens设置为false的会调用该方法
    /// </summary>
    /// <param name="sceneName">发送场景，场景不会自动上报，需要调用以下方法上报，放在sceneName赋值的地方即可</param>
    public static void SendGaSceneName(string sceneName)
    {
        Debug.Log(string.Format("WordGA SceneName Event : ----------------------------------- =【{0}】", sceneName));
        // Sends a screen hit through the same shared tracker that the event methods use.
        GetGoogleAnalyticsV4().LogScreen(sceneName);
    }
    #endregion

}
