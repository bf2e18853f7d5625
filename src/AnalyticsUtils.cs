/*
 * Turns store and player events into analytics calls. The purchase-click and purchase-success
 * entry points map a PurchaseEntranceType and an IAPItem to a category, action and label, and both
 * send through SendAnalyticsEvent. SendAnalyticsEvent always reports to GaAnalyticsV4 and, when
 * asked, to AppsFlyerControl. Coin-shop actions are built from the item's price and total coins,
 * normal and limited offers differ only in the action prefix, and success events carry the current
 * level as the GA value. The remaining helpers report player totals and coin changes labelled with
 * primaryKey, a device identifier cached in CPlayerPrefs, and build level tags for other callers.
 */
using UnityEngine;

public class AnalyticsUtils
{
    /// <summary>
    /// 通用发送事件的函数
    /// </summary>
    /// <param name="category"></param>
    /// <param name="action"></param>
    /// <param name="label"></param>
    /// <param name="appsFlyerEvent"></param>
    /// <param name="canSendAppsflyer"></param>
    /// <param name="value"></param>
    public static void SendAnalyticsEvent(string category, string action, string label, string appsFlyerEvent,bool canSendAppsflyer, int value = 0)
    {
        // The GA hit is sent first and unconditionally. The value goes only to GA, so click events
        // send 0 while the purchase-success helpers pass the current level number.
        GaAnalyticsV4.SendGAData(category, action, label, value);

        //value传0即可,value是GA预留参数
        if (canSendAppsflyer)
        {
            // AppsFlyer receives only the event name, with an empty event value, so the category,
            // label and value from the GA call are not forwarded.
            AppsFlyerControl.GetInstance().TrackEvent(appsFlyerEvent, string.Empty);

        }

    }

    #region 购买统计
    /// <summary>
    /// 减售统计点击事件
    /// </summary>
    /// <param name="mItem"></param>
    /// <param name="entranceType"></param>
    public static void SendBuyProductAnalytics(Purchaser.IAPItem mItem, PurchaseEntranceType entranceType)
    {

        // A null item sends nothing at all, even for the remove-ads, starter-pack and lucky-spin
        // entrances that never read the item.
        if (mItem != null)
        {
            switch (entranceType)
            {
                case PurchaseEntranceType.AddCoin:
                    // Any showType other than Normal is treated as a limited-time offer and gets
                    // the ClickLimitedPrice prefix; the entrance only decides the label, here
                    // Coin.
                    if (mItem.showType == Purchaser.ShowType.Normal)
                    {
                        SendClickCoinShop(mItem, "Coin");
                    }
                    else
                    {
                        SendClickLimitedCoinShop(mItem, "Coin");
                    }

                    break;
               case PurchaseEntranceType.CoinNotEnough_Hint:
                    if (mItem.showType == Purchaser.ShowType.Normal)
                    {
                        SendClickCoinShop(mItem, "Hint");
                    }
                    else
                    {
                        SendClickLimitedCoinShop(mItem, "Hint");
                    }
                    break;

                case PurchaseEntranceType.RemoveAds_ClickBtn:
                    // Both remove-ads entrances share the category, action and AppsFlyer name;
                    // only the label, Home or InterstitialAds, tells them apart.
                    SendAnalyticsEvent("ClickBuyRemoveAd", "ClickBuyRemoveAd", "Home", "ClickBuyRemoveAd",true);
                    break;

                case PurchaseEntranceType.RemoveAds_PopUp:
                    SendAnalyticsEvent("ClickBuyRemoveAd", "ClickBuyRemoveAd", "InterstitialAds", "ClickBuyRemoveAd",true);
                    break;

                case PurchaseEntranceType.StarterPack:
                    SendAnalyticsEvent("ClickBuyLimited", "ClickBuyLimited", string.Empty, "ClickBuyLimited",true);
                    break;

                case PurchaseEntranceType.LuckySpin_Promote:
                    SendAnalyticsEvent("ClickBuyLuckySpin", "ClickBuyLuckySpin", string.Empty, "ClickBuyLuckySpin",true);
                    break;

                // The two challenge entrances fall through to one branch that only writes a log
                // line, so no event is sent for them.
                case PurchaseEntranceType.CoinNotEnough_ChallengeMode:
                case PurchaseEntranceType.CoinNotEnough_ChallengeOutOfMove:
                    Debug.Log("AnalyticsUtils: 新增挑战关卡进商城入口暂不进行GA统计。");
                    break;

                default:
                    // Any entrance without a case ends here and sends no event, including
                    // CoinNotEnough_Pictionary, which is handled only in the purchase-success
                    // method.
                    Debug.LogError("未知或者新增的购买类型，需要添加");
                    break;
            }
        }
    }

    /// <summary>
    /// 普通购买点击商城统计
    /// </summary>
    /// <param name="mItem"></param>
    /// <param name="buyResource"></param>
    static void SendClickCoinShop(Purchaser.IAPItem mItem, string buyResource)
    {
        // Worked example: price 1.99, value 500 and extraNum 20 give the action and AppsFlyer name
        // ClickPrice1.99_520. The parentheses make the two counts add as numbers before the string
        // join; without them the digits would be joined as 50020.
        SendAnalyticsEvent(
            "ClickCoinShop",
            "ClickPrice" + mItem.price + "_" + (mItem.value + mItem.extraNum),
            buyResource,
            "ClickPrice" + mItem.price + "_" + (mItem.value + mItem.extraNum), true);
    }

    /// <summary>
    /// 限时购买点击商城统计
    /// </summary>
    /// <param name="mItem"></param>
    /// <param name="buyResource"></param>
    static void SendClickLimitedCoinShop(Purchaser.IAPItem mItem, string buyResource)
    {
        // Identical to SendClickCoinShop except for the ClickLimitedPrice prefix, so both offer
        // types share the ClickCoinShop category and are told apart by the action.
        SendAnalyticsEvent(
            "ClickCoinShop",
            "ClickLimitedPrice" + mItem.price + "_" + (mItem.value + mItem.extraNum),
           buyResource,
            "ClickLimitedPrice" + mItem.price + "_" + (mItem.value + mItem.extraNum), true);
    }

    /// <summary>
    /// 普通购买购买成功
    /// </summary>
    /// <param name="mItem"></param>
    /// <param name="buyResource"></param>
    static void SendCoinShopPurchaseSuccess(Purchaser.IAPItem mItem, string buyResource)
    {
        // Unlike the click helpers, this passes the current level from Bravivio.Utils as the GA
        // value; AppsFlyer still gets only the name, for example PurchaseSuccess_Price1.99_520.
        SendAnalyticsEvent(
            "CoinShopPurchaseSuccess",
            "PurchaseSuccess_Price" + mItem.price + "_" + (mItem.value + mItem.extraNum),
            buyResource,
            "PurchaseSuccess_Price" + mItem.price + "_" + (mItem.value + mItem.extraNum),true,Bravivio.Utils.GetCurrentLevel());
    }
    
    /// <summary>
    /// 限时购买购买成功
    /// </summary>
    /// <param name="mItem"></param>
    /// <param name="buyResource"></param>
    static void SendCoinLimiteShopPurchaseSuccess(Purchaser.IAPItem mItem, string buyResource)
    {
        SendAnalyticsEvent(
            "CoinShopPurchaseSuccess",
            "PurchaseSuccess_LimitedPrice" + mItem.price + "_" + (mItem.value + mItem.extraNum),
            buyResource,
            "PurchaseSuccess_LimitedPrice" + mItem.price + "_" + (mItem.value + mItem.extraNum), true, Bravivio.Utils.GetCurrentLevel());
    }

    /// <summary>
    /// Mirrors SendBuyProductAnalytics entrance by entrance, but reads the entrance from
    /// purchaseInfo and emits the purchased event names instead of the click names.
    /// </summary>
    public static void SendPurchaseSuccessAnalytics(Purchaser.PurchaseInfo purchaseInfo, Purchaser.IAPItem mItem)
    {
        if (mItem != null)
        {
            switch (purchaseInfo.entranceType)
            {
                case PurchaseEntranceType.AddCoin:
                    if (mItem.showType == Purchaser.ShowType.Normal) //普通购买
                    {
                        SendCoinShopPurchaseSuccess(mItem, "Coin");
                    }
                    else //限时购买
                    {
                        SendCoinLimiteShopPurchaseSuccess(mItem, "Coin");
                    }

                    break;
                case PurchaseEntranceType.CoinNotEnough_Hint:
                    if (mItem.showType == Purchaser.ShowType.Normal)
                    {
                        SendCoinShopPurchaseSuccess(mItem, "Hint");
                    }
                    else
                    {
                        SendCoinLimiteShopPurchaseSuccess(mItem, "Hint");
                    }
                    break;

                case PurchaseEntranceType.RemoveAds_ClickBtn:
                    SendAnalyticsEvent("RemoveAdPurchased", "RemoveAdPurchased", "Home", "RemoveAdPurchased",true);
                    break;

                case PurchaseEntranceType.RemoveAds_PopUp:
                    SendAnalyticsEvent("RemoveAdPurchased", "RemoveAdPurchased", "InterstitialAds", "RemoveAdPurchased",true);
                    break;

                case PurchaseEntranceType.StarterPack:
                    SendAnalyticsEvent("LimitedPurchased", "LimitedPurchased", string.Empty, "LimitedPurchased",true);
                    break;

                case PurchaseEntranceType.LuckySpin_Promote:
                    SendAnalyticsEvent("LuckySpinPurchased", "LuckySpinPurchased", string.Empty, "LuckySpinPurchased",true);
                    break;

                case PurchaseEntranceType.CoinNotEnough_ChallengeMode:
                case PurchaseEntranceType.CoinNotEnough_ChallengeOutOfMove:
                    Debug.Log("AnalyticsUtils: 新增挑战关卡进商城入口暂不进行GA统计。");
                    break;

                // This entrance only writes a log line, like the challenge entrances above.
                case PurchaseEntranceType.CoinNotEnough_Pictionary:
                    Debug.Log("AnalyticsUtils: 新增看图猜字进商城入口暂不进行GA统计。");
                    break;

                default:
                    Debug.LogError("未知或者新增的购买类型，需要添加");
                    break;
            }
        }
    }
    #endregion
    /// <summary>
    /// 用户数据统计
    /// </summary>
    public static void SendUserData()
    {
        // Sends three separate GA hits through the three-argument overload, so each GA value is 0.
        // Each label joins the device key and a current total with an underscore, e.g. <key>_1200
        // for 1200 experience.
        GaAnalyticsV4.SendGAData("BrillancesCore", "BrillancesCore", primaryKey + "_" + ExperienceManager.Instance().GetExperience());
        GaAnalyticsV4.SendGAData("LevelChapterTallest", "LevelChapterTallest", primaryKey + "_" + Bravivio.Utils.GetHighestLevel());
        GaAnalyticsV4.SendGAData("GoldCoinsNumber", "GoldCoinsNumber", primaryKey + "_" + CurrencyController.GetBalance());
    }
    public static void SendGoldCoinChange(bool isAcquisition, string action, int coinsNum, int multiple = 0)
    {
        // isAcquisition picks the category and coinsNum becomes the GA value. A positive multiple
        // is appended to the label, e.g. multiple 2 gives <key>_2, while 0 or a negative multiple
        // leaves just the key.
        GaAnalyticsV4.SendGAData(isAcquisition ? "GoldCoinAcquisition" : "GoldCoinConsumption", action, multiple > 0 ? primaryKey + "_" + multiple :
        primaryKey, coinsNum);

    }

    /// <summary>
    /// Every read goes to CPlayerPrefs. The first read that finds no stored key saves Unity's
    /// device identifier there, so later reads return that stored copy.
    /// </summary>
    public static string primaryKey
    {
        get
        {
            string key = CPlayerPrefs.GetString("DEVI_PRIMARYKEY");
            if (string.IsNullOrEmpty(key))
            {
                key = SystemInfo.deviceUniqueIdentifier;
                CPlayerPrefs.SetString("DEVI_PRIMARYKEY", key);

            }
            return key;
        }
    }

    /// <summary>
    /// 获取当前关卡等级LV18
    /// </summary>
    /// <returns></returns>
    public static string GetCurrentLv()
    {
        // For example, current level 18 gives LV18.
        return "LV" + Bravivio.Utils.GetCurrentLevel();
    }
    
    /// <summary>
    /// 获取关卡的标识字符串
    /// </summary>
    public static string GetLevelMessage(LevelMode levelMode)
    {
        int chapterNum = Bravivio.Utils.GetChapterNum(GameState.currentWorld, GameState.currentSubWorld);
        string levelStr;
        switch (levelMode)
        {
            case LevelMode.Challenger:
                levelStr = "Challenge";
                break;
            default:
                // Every mode other than Challenger yields null, which sends the method to the
                // plain LV tag below.
                levelStr = null;
                break;
        }
        if (!string.IsNullOrEmpty(levelStr))
        {
            // Level and index are shown one-based. Chapter 3, currentLevel 0, wordNum 5 and index
            // 1 give ChallengeChapter_3_1_letter5_2, the Screen_SpecialLevel pattern from
            // GaAnalyticsV4 with the Challenge prefix.
            return levelStr + string.Format("Chapter_{0}_{1}_letter{2}_{3}", chapterNum, GameState.currentLevel + 1, Bravivio.Utils.wordNum, Bravivio.Utils.index + 1);
        }
        return GetCurrentLv();
    }
}
