/*
 * Offers promotional packs and handles their purchase and reward. Start narrows the inspector list
 * to promotes with a matching Promotion IAP item; SetPromoteAndCheck chooses one by type, applies
 * the popup rules, opens the Promote dialog and counts popups in CPlayerPrefs. A buy click
 * subscribes OnPromotePurchased to the purchaser, which records the purchase, grants the reward
 * through nowPromote and unsubscribes itself. Purchase flags and popup counts persist under string
 * keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class PromoteController : MonoBehaviour
{
    public static PromoteController instance;

    [SerializeField]
    private List<Promote> promotes;

    [HideInInspector]
    public bool nowIsPopup;

    [HideInInspector]
    public Promote nowPromote { get; private set; }

    /// <summary>
    /// 是否弹出过去广告
    /// </summary>
    private bool isShowRemoveAds;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        promotes = GetPromotes();
    }

    /// <summary>
    /// 获取新手优惠包
    /// </summary>
    private List<Promote> GetPromotes()
    {
        List<Promote> list = new List<Promote>();
        if (promotes != null)
        {
            // Only IAP items whose show type is Promotion count; a promote with no such product ID
            // is dropped from the list.
            List<Purchaser.IAPItem> promoteIAPItems = Purchaser.instance.iapItems.FindAll(x => x.showType.Equals(Purchaser.ShowType.Promotion));
            foreach (Promote promote in promotes)
            {
                bool isFind = false;
                foreach (Purchaser.IAPItem nowPromoteIAPItem in promoteIAPItems)
                {
                    if (nowPromoteIAPItem.productID.Equals(promote.productId))
                    {
                        isFind = true;
                        break;
                    }
                }
                if (isFind)
                {
                    list.Add(promote);
                }
            }
            return list;
        }
        else
        {
            // A null inspector list stays null, which makes SetPromoteAndCheck return false and
            // GetPromoteForType return null.
            return null;
        }
    }

    /// <summary>
    /// 设置优惠包类型
    /// </summary>
    /// <param name="isPopup">是否弹出这个优惠包</param>
    public bool SetPromoteAndCheck(PromoteType promoteType, bool isPopup = false)
    {
        if (promotes == null)
        {
            return false;
        }

        // Stored so that GetPurchaseEntranceType can later tell a popup purchase from a button
        // purchase.
        nowIsPopup = isPopup;
        nowPromote = GetPromoteForType(promoteType);
        if (nowPromote != null && CanShowPromote(nowPromote, isPopup))
        {
            DialogController.instance.ShowDialog(
                      DialogType.Promote,
                      DialogShow.STACK);
            //设置弹出次数
            if (nowIsPopup)
            {
                // Only StarterPack and RemoveAds have popup counters; any other type leaves the
                // key null and counts nothing.
                string key = null;
                if (nowPromote.type.Equals(PromoteType.StarterPack))
                {
                    key = "StarterPackShowTime";
                }
                else if (nowPromote.type.Equals(PromoteType.RemoveAds))
                {
                    key = "RemoveAdsShowTime";
                    // This flag lives only in memory, so RemoveAds pops up at most once while this
                    // component exists, on top of the stored limit.
                    isShowRemoveAds = true;
                }
                if (!string.IsNullOrEmpty(key))
                {
                    int time = CPlayerPrefs.GetInt(key, 0);
                    // The counter starts at 0 and goes up by one per popup; e.g.
                    // StarterPackShowTime 2 becomes 3, after which CanShowStarterPack refuses
                    // further popups.
                    CPlayerPrefs.SetInt(key, ++time);
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 可否弹出优惠包
    /// </summary>
    private bool CanShowPromote(Promote promote, bool isPopup)
    {
        switch (promote.type)
        {
            case PromoteType.StarterPack: return CanShowStarterPack(isPopup);
            case PromoteType.RemoveAds: return CanShowRemoveAds(isPopup);
            // Types other than StarterPack and RemoveAds can never be shown through
            // SetPromoteAndCheck.
            default: return false;
        }
    }
    /// <summary>
    /// 可否弹出新手优惠包
    /// </summary>
    private bool CanShowStarterPack(bool isPopup)
    {
        Promote starterPack = promotes.Find(x => x.type.Equals(PromoteType.StarterPack));
        // Once the pack is bought it is never offered again, popup or not.
        if (starterPack == null || IsPurchasedPromote(starterPack.productId))
        {
            return false;
        }
        if (isPopup)
        {
            int unlockedWorld = Prefs.unlockedWorld;
            int unlockedSubWorld = Prefs.unlockedSubWorld;
            int unlockedLevel = Prefs.unlockedLevel;
            // All three values must be below their limits to block; e.g. world 0, subworld 0,
            // level 2 blocks, while level 3 or any unlocked world lets it through.
            if (unlockedWorld < 1 && unlockedSubWorld < 1 && unlockedLevel < 3)
            {
                return false;
            }
            if (CPlayerPrefs.GetInt("StarterPackShowTime", 0) >= 3)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 可否弹出去广告礼包
    /// </summary>
    private bool CanShowRemoveAds(bool isPopup)
    {
        if (CUtils.IsAdsRemoved())
        {
            return false;
        }
        else if (isPopup)
        {
            // A RemoveAds popup needs at least 3 interstitial impressions first; a direct open
            // (isPopup false) skips this and the other popup limits.
            if (AdController.Instance.InterstitialImpressions < 3)
            {
                return false;
            }

            if (isShowRemoveAds)
            {
                return false;
            }
            // The stored count caps RemoveAds popups at 5 in total.
            if (CPlayerPrefs.GetInt("RemoveAdsShowTime", 0) >= 5)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 奖励玩家
    /// </summary>
    private void Reward()
    {
        if (nowPromote == null)
            return;
        // The rewarded flag is keyed by the package name, not by the product ID.
        CPlayerPrefs.SetBool(nowPromote.package + "_rewarded", true);
        switch (nowPromote.rewardType)
        {
            case RewardType.RemoveAds:
                CUtils.SetRemoveAds(true);
                // The "updateview" event is sent after ads are removed.
                EventCenters.EventCenter.DispatchEvent(new EventCenters.ZEvent("updateview"));
                break;
            case RewardType.Currency:
                // rewardValue is cast to int before it is credited.
                CurrencyController.CreditBalance((int)nowPromote.rewardValue, true);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 获取优惠包IAPItem，为null代表无优惠包或者已购买
    /// </summary>
    public Purchaser.IAPItem GetPromoteIAPItem()
    {
        Promote promote = GetPromoteForType(PromoteType.StarterPack);
        if (promote != null)
        {
            Purchaser.IAPItem iAPItem = Purchaser.instance.GetIAPItem(promote.productId);
            // Null means either no IAP item exists for the starter pack or it has already been
            // bought.
            if (iAPItem != null && !IsPurchasedPromote(iAPItem.productID))
            {
                return iAPItem;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// 获取promote
    /// </summary>
    public Promote GetPromoteForType(PromoteType promoteType)
    {
        if (promotes == null || promotes.Count == 0)
        {
            return null;
        }
        // Find returns the first promote of that type, or null when none matches.
        return promotes.Find(x => x.type.Equals(promoteType));
    }


    /// <summary>
    /// 购买优惠包
    /// </summary>
    public void OnPromotionBuyClick(Promote promote)
    {

        // The handler is added on every buy click and removes itself once the purchaser reports a
        // result.
        Purchaser.instance.onItemPurchased += OnPromotePurchased;
        Purchaser.instance.BuyProductID(promote.productId, GetPurchaseEntranceType(promote.type));
    }

    /// <summary>
    /// 获取优惠包的购买入口（其实这玩意没啥用，就是统计）
    /// </summary>
    private PurchaseEntranceType GetPurchaseEntranceType(PromoteType promoteType)
    {
        PurchaseEntranceType entrance;
        switch (promoteType)
        {
            case PromoteType.StarterPack:
                entrance = PurchaseEntranceType.StarterPack;
                break;
            case PromoteType.RemoveAds:
                // RemoveAds is logged by how it was opened, using the nowIsPopup flag from the
                // last SetPromoteAndCheck.
                entrance = nowIsPopup ? PurchaseEntranceType.RemoveAds_PopUp : PurchaseEntranceType.RemoveAds_ClickBtn;
                break;
            case PromoteType.LuckySpin:
                entrance = PurchaseEntranceType.LuckySpin_Promote;
                break;
            default:
                Debug.LogWarning("PromoteController: Something is wrong, you need check it.");
                // Unknown types fall back to AddCoin for the purchase entrance.
                entrance = PurchaseEntranceType.AddCoin;
                break;
        }
        return entrance;
    }
    /// <summary>
    /// 购买优惠包
    /// </summary>
    public void OnPromotionBuyClick(PromoteType promoteType)
    {
        Promote promote = GetPromoteForType(promoteType);
        if (promote == null)
        {
            Debug.Log("PromoteController: This promote not exist.");
            return;
        }
        OnPromotionBuyClick(promote);
    }
    /// <summary>
    /// 已经决定购买优惠包
    /// </summary>
    public void OnPromotePurchased(Purchaser.IAPItem iAPItem, bool isSuccess)
    {
        if (isSuccess)
        {
            // This flag is what IsPurchasedPromote reads, so the pack stops being offered.
            CPlayerPrefs.SetBool("Promote_Purchased_" + iAPItem.productID, true);
            // Reward pays out nowPromote, so it is pointed at the bought promote first.
            nowPromote = promotes.Find(x => x.productId.Equals(iAPItem.productID));
            Reward();
        }
        // The handler is removed whether the purchase succeeded or failed.
        Purchaser.instance.onItemPurchased -= OnPromotePurchased;
    }
    /// <summary>
    /// 是否已购买过
    /// </summary>
    private bool IsPurchasedPromote(string productId)
    {
        return CPlayerPrefs.GetBool("Promote_Purchased_" + productId, false);
    }
}
