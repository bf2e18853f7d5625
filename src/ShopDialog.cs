/*
 * Coin shop dialog that rebuilds its product list on each Show. The current promotion item, if
 * any, comes first, then every Common IAP item; each row is cloned from the productItem template
 * and given sprites looked up by name in serialized lists. The content height grows by one row per
 * item so the list fits. Start subscribes to Purchaser's purchase callback and OnDestroy
 * unsubscribes; successful consumable promotion purchases are passed to PromoteController. Closing
 * sends an analytics event tagged with the purchase entrance, and once the close completes a
 * rewarded-video dialog may be offered.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShopDialog : Dialog
{
    public Button closeBtn;

    [Tooltip("一个商品")]
    public GameObject productItem;
    [Tooltip("商品列表")]
    public RectTransform content;
    private VerticalLayoutGroup thisGroup;

    [SerializeField]
    private List<Sprite> productBG;
    [SerializeField]
    private List<Sprite> smallName;

    private Purchaser.IAPItem nowPromotion;
    private List<Purchaser.IAPItem> shopProduct;
    private bool isShow;
    private bool isCloseBtnClicked = false;

    protected override void Awake()
    {
        base.Awake();
        // InitCoinShop and CreateShopIAPItem read this group's spacing and padding, so Awake must
        // run before the first Show.
        thisGroup = content.GetComponent<VerticalLayoutGroup>();
    }

    protected override void Start()
    {
        base.Start();
        closeBtn.onClick.AddListener(ClickClose);
        Purchaser.instance.onItemPurchased += OnItemPurchased;
    }

    public override void Show()
    {
        base.Show();
        InitCoinShop();
    }

    private void InitCoinShop()
    {
        nowPromotion = PromoteController.instance.GetPromoteIAPItem();
        // Only Common items go in this list; promotion items reach the shop only through
        // nowPromotion.
        shopProduct = Purchaser.instance.iapItems.FindAll((Purchaser.IAPItem x) => { return x.showType.Equals(Purchaser.ShowType.Common); });
        // Height and top padding are reset on every rebuild because CreateShopIAPItem only adds to
        // the height; without the reset each Show would grow the content further.
        content.sizeDelta = new Vector2(content.sizeDelta.x, 0);
        thisGroup.padding.top = 0;
        // Rows from an earlier Show are removed so the new rows don't sit beside old ones.
        foreach (var item in content.GetComponentsInChildren<ShopItem>())
        {
            Destroy(item.gameObject);
        }
        if (nowPromotion != null)
        {
            // A promotion with a positive extra percentage adds 32 units of top padding and
            // height. For example, with spacing 10 and row height 200, one such promotion plus
            // three common items gives 32 + 4 × 210 = 872.
            if (nowPromotion.extraPercentage > 0)
            {
                thisGroup.padding.top = 32;
                content.sizeDelta = new Vector2(content.sizeDelta.x, 32);
            }
            CreateShopIAPItem(nowPromotion);
        }
        foreach (var item in shopProduct)
        {            
            CreateShopIAPItem(item);
        }
    }

    private void CreateShopIAPItem(Purchaser.IAPItem iAPItem)
    {
        // Each row adds one spacing plus the template's height, whether or not it is the last row.
        float heightGrid = thisGroup.spacing + productItem.GetComponent<RectTransform>().sizeDelta.y;
        content.sizeDelta += new Vector2(0, heightGrid);

        GameObject _productItem = Instantiate(productItem);
        // SetParent keeps the world position, so z is then reset to 0 and scale to one, placing
        // the row flat in the content at normal size.
        _productItem.transform.SetParent(content);
        Vector3 position = _productItem.transform.localPosition;
        _productItem.transform.localPosition = new Vector3(position.x, position.y, 0f);
        _productItem.transform.localScale = Vector3.one;
        ShopItem item = _productItem.GetComponent<ShopItem>();
        // A missing ShopItem or a null item leaves the clone unfilled, though its height was
        // already added.
        if (item != null && iAPItem != null)
        {
            item.SetProductItem(iAPItem, GetProductSprite(iAPItem));
        }
    }

    private void OnItemPurchased(Purchaser.IAPItem item, bool isSuccess)
    {
        // Only successful purchases of consumable promotion items are forwarded; other purchases
        // are ignored here.
        if (isSuccess && item.productType.Equals(Purchaser.PType.Consumable)
          && item.showType.Equals(Purchaser.ShowType.Promotion))
        {
            PromoteController.instance.OnPromotePurchased(item, isSuccess);
        }
    }

    private ProductSprites GetProductSprite(Purchaser.IAPItem iAPItem)
    {
        if (iAPItem == null)
        {
            return null;
        }
        ProductSprites productSprites = new ProductSprites();

        // Names are built from fixed prefixes. A Common item with smallName "x" looks up
        // "coinShop_smallName_x" and "coinShop_productBG_common_x"; without a small name it uses
        // the plain common background. Any lookup with no match leaves that field null.
        if (iAPItem.showType.Equals(Purchaser.ShowType.Common))
        {
            if (!string.IsNullOrEmpty(iAPItem.smallName))
            {
                productSprites.smallName = GetSpriteInList(smallName, "coinShop_smallName_" + iAPItem.smallName);
                productSprites.background = GetSpriteInList(productBG, "coinShop_productBG_common_" + iAPItem.smallName);
            }
            else
            {
                productSprites.background = GetSpriteInList(productBG, "coinShop_productBG_common");
            }
        }
        else if (iAPItem.showType.Equals(Purchaser.ShowType.Promotion))
        {
            productSprites.background = GetSpriteInList(productBG, "coinShop_productBG_promotion");
        }
        // The product image comes from Purchaser's own sprite list, by the item's spriteName.
        if (!string.IsNullOrEmpty(iAPItem.spriteName))
        {
            productSprites.sprite = GetSpriteInList(Purchaser.instance.productSprite, iAPItem.spriteName);
        }

        return productSprites;
    }

    /// <summary>
    /// Sprites chosen for one row; any field may be null when no sprite of that name exists.
    /// </summary>
    public class ProductSprites
    {
        public Sprite background;//背景
        public Sprite sprite;//商品图片
        public Sprite smallName;//小标签图片
    }

    private void ClickClose()
    {
        isCloseBtnClicked = true;
        Close();
    }

    public override void Close()
    {
        PlayButton();
        // Only the close button sets isCloseBtnClicked, giving "ClickCancel"; any other close path is
        // logged as "ClickBack".
        GaAnalyticsV4.SendGAData(isCloseBtnClicked ? "ClickCancel" : "ClickBack", isCloseBtnClicked ? "ClickCancel" : "ClickBack", GetEnterType(Purchaser.instance.purchaseEntranceType));
        base.Close();
    }

    /// <summary>
    /// Maps the purchase entrance to the label sent with the close event; entrance types not listed
    /// give an empty string.
    /// </summary>
    private string GetEnterType(PurchaseEntranceType type)
    {
        switch (type)
        {
            case PurchaseEntranceType.AddCoin:
                return "coin";
            case PurchaseEntranceType.CoinNotEnough_Hint:
                return "hint";
            case PurchaseEntranceType.RemoveAds_ClickBtn:
                return "removead_click";
            case PurchaseEntranceType.RemoveAds_PopUp:
                return "removead_popup";
            case PurchaseEntranceType.StarterPack:
                return "starter_pack";
            case PurchaseEntranceType.CoinNotEnough_ChallengeMode:
                return "challenge";
            case PurchaseEntranceType.CoinNotEnough_Pictionary:
                return "pictionary";
            default:
                return string.Empty;
        }
    }

    public override void OnDialogCompleteClosed()
    {
        base.OnDialogCompleteClosed();
        CheckCanshowRewardVideo();        
    }

    /// <summary>
    /// Checks run in order and stop at the first that fails: another dialog is showing, the shop
    /// recorded a purchase, or the ad controller refuses the "4" reward video.
    /// </summary>
    private bool CheckCanshowRewardVideo()
    {
        if (DialogController.instance.IsDialogShowing())
        {
            Debug.Log("Purchaser: Have dialog.");
            return false;
        }
        if (Purchaser.instance.isPurchaseInShop)
        {
            Debug.Log("Purchaser: ShopClose, User purchased.");
            return false;
        }
        if (!AdController.Instance.CheckRewardVideoCanShow("4"))
        {
            Debug.Log("Purchaser: ShopClose, but RewardCoins'RewardVideo can't play.");
            return false;
        }
        // Shown with DONT_SHOW_IF_OTHERS_SHOWING, so DialogController decides again whether
        // another dialog blocks it.
        DialogController.instance.ShowDialog(DialogType.RewardedVideo, DialogShow.DONT_SHOW_IF_OTHERS_SHOWING);
        return true;
    }

    private void OnDestroy()
    {
        // Purchaser is told the shop closed and the handler from Start is removed, so purchases no
        // longer call into this dialog.
        Purchaser.instance.OnShopDialogClose();
        Purchaser.instance.onItemPurchased -= OnItemPurchased;
    }

    private Sprite GetSpriteInList(List<Sprite> list, string spriteName)
    {
        // Returns the first sprite whose name equals spriteName exactly, or null if none does.
        return list.Find((Sprite x) => { return x.name.Equals(spriteName); });
    }
}
