/*
 * BuyProductID records the product and entrance, sends analytics, and asks Stores.Store to buy
 * unless the device is offline; the store answers through OnPurchaseResult. A paid, known item
 * credits its coins and ad removal unless it is a promotion. It then notifies onItemPurchased,
 * runs the shop's one-shot callback and shows the success dialog. A failure notifies with false
 * and shows a failure dialog. ShowShopDialog starts a session with an entrance and callback, and
 * OnShopDialogClose ends it.
 */
using System;
using System.Collections.Generic;
using EventCenters;
using UnityEngine;

/// <summary>
/// The in-app purchase front: the catalogue, the shop session, and crediting what the store paid.
/// </summary>
public class Purchaser : MonoBehaviour
{
    [Serializable]
    public class IAPItem
    {
        public string productID;
        public PType productType;
        public ShowType showType;
        public string price;
        public int value;
        public int extraNum;
        public int extraPercentage;
        public string smallName;
        public string spriteName;
        public bool isRemoveAds;
    }

    public enum ShowType
    {
        Normal,
        Common,
        Promotion
    }

    public enum PType
    {
        Consumable,
        NonConsumable
    }

    public class PurchaseInfo
    {
        public string productId;
        public PurchaseEntranceType entranceType;
    }

    public static Purchaser instance;

    public List<IAPItem> iapItems = new List<IAPItem>();
    public List<Sprite> productSprite = new List<Sprite>();

    [HideInInspector]
    public PurchaseEntranceType purchaseEntranceType;
    /// <summary>
    /// False at session start and close, and true after any successful purchase.
    /// </summary>
    [HideInInspector]
    public bool isPurchaseInShop;
    [HideInInspector]
    public PurchaseInfo m_NowPurchaseInfo;

    /// <summary>
    /// Raised for each purchase result, with true on success and false on failure; on failure the
    /// item is null when the id is not in iapItems.
    /// </summary>
    public event Action<IAPItem, bool> onItemPurchased;

    private Action onShopPurchased;

    private void Awake()
    {
        instance = this;
    }

    public IAPItem GetIAPItem(string productId)
    {
        // Returns null when no item has that id, and the first match when several do.
        return iapItems.Find(x => x.productID == productId);
    }

    public void ShowShopDialog(PurchaseEntranceType entrance, DialogShow show, Action onPurchased = null)
    {
        purchaseEntranceType = entrance;
        onShopPurchased = onPurchased;
        isPurchaseInShop = false;
        DialogController.instance.ShowDialog(DialogType.Shop, show);
    }

    /// <summary>
    /// Ends the shop session; the entrance is kept, since the dialogs that follow the shop read it.
    /// </summary>
    public void OnShopDialogClose()
    {
        onShopPurchased = null;
        isPurchaseInShop = false;
    }

    public void BuyProductID(string productId, PurchaseEntranceType entrance)
    {
        m_NowPurchaseInfo = new PurchaseInfo { productId = productId, entranceType = entrance };
        AnalyticsUtils.SendBuyProductAnalytics(GetIAPItem(productId), entrance);
        // An offline purchase fails at once without reaching the store, although analytics has
        // already been sent.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PurchaseFailed(productId, DialogType.PurchaseNoNetwork);
            return;
        }
        Stores.Store.Purchase(productId, OnPurchaseResult);
    }

    private void OnPurchaseResult(string productId, bool paid)
    {
        IAPItem item = GetIAPItem(productId);
        // An unknown id is treated like an unpaid purchase.
        if (!paid || item == null)
        {
            PurchaseFailed(productId, DialogType.PurchaseFailure);
            return;
        }

        // A promotion pays its own reward (PromoteController.OnPromotePurchased).
        if (item.showType != ShowType.Promotion)
        {
            // For example value 100 with extraNum 20 credits 120 coins, and a total of zero
            // credits nothing.
            if (item.value + item.extraNum > 0)
            {
                CurrencyController.CreditBalance(item.value + item.extraNum, true);
            }
            if (item.isRemoveAds)
            {
                CUtils.SetRemoveAds(true);
                EventCenter.DispatchEvent(new ZEvent("updateview"));
            }
        }
        isPurchaseInShop = true;
        AnalyticsUtils.SendPurchaseSuccessAnalytics(m_NowPurchaseInfo, item);
        if (onItemPurchased != null)
        {
            onItemPurchased(item, true);
        }
        // The callback is cleared before it runs, so it fires once, and a new session started
        // inside it keeps its own callback.
        Action callback = onShopPurchased;
        onShopPurchased = null;
        if (callback != null)
        {
            callback();
        }
        DialogController.instance.ShowDialog(DialogType.PurchaseSuccess, DialogShow.OVER_CURRENT);
    }

    private void PurchaseFailed(string productId, DialogType dialog)
    {
        if (onItemPurchased != null)
        {
            onItemPurchased(GetIAPItem(productId), false);
        }
        DialogController.instance.ShowDialog(dialog, DialogShow.OVER_CURRENT);
    }
}
