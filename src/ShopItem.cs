/*
 * One row of the coin shop. ShopDialog calls SetProductItem with the IAP item and its chosen
 * sprites; this wires the buy button, lays out the images, then fills the texts through
 * InitProductItem. A tap plays a click sound and asks Purchaser to buy the item's product ID with
 * the AddCoin entrance.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    /// <summary>
    /// 折扣Image
    /// </summary>
    public GameObject discountRate;
    public Text discountRateText;
    /// <summary>
    /// 额外赠送文本
    /// </summary>
    public Text extraPresentText;
    /// <summary>
    /// 获得金币文本
    /// </summary>
    public Text coinNum;
    /// <summary>
    /// 价格文本
    /// </summary>
    public Text priceText;
    /// <summary>
    /// 移除广告图片
    /// </summary>
    public Image removeAds;
    /// <summary>
    /// 购买按钮
    /// </summary>
    public Button buyBtn;
    /// <summary>
    /// 图片
    /// </summary>
    public Image productImage;

    /// <summary>
    /// 小标签
    /// </summary>
    public Image smallNameImage;

    private Purchaser.IAPItem iAPItem;

    public void SetProductItem(Purchaser.IAPItem iAPItem,ShopDialog.ProductSprites productSprite)
    {
        // The listener reads iAPItem at tap time, so it buys whichever item was set last.
        buyBtn.onClick.AddListener(OnBuyProduct);
        this.iAPItem = iAPItem;

        // A small-name label shifts the product image right: x is 48 with a label and 18 without.
        bool hasSmallName = productSprite.smallName != null;
        buyBtn.GetComponent<Image>().sprite = productSprite.background;
        // SetNativeSize makes the button take the size of its background sprite.
        buyBtn.GetComponent<Image>().SetNativeSize();

        productImage.sprite = productSprite.sprite;
        productImage.SetNativeSize();
        productImage.GetComponent<RectTransform>().anchoredPosition = 
            new Vector2(hasSmallName ? 48 : 18, 0);

        smallNameImage.gameObject.SetActive(hasSmallName);
        if (hasSmallName)
        {
            smallNameImage.sprite = productSprite.smallName;
        }

        InitProductItem();
    }

    public void InitProductItem()
    {
        // A positive extraPercentage raises the coin count to y 24 to make room for a bonus line.
        // Promotion items show the bonus as a discount badge (20 gives "20%"), other items as text
        // ("20% extra").
        bool hasExtraPercentage = iAPItem.extraPercentage>0;
        bool isDiscount = iAPItem.showType.Equals(Purchaser.ShowType.Promotion);

        // The displayed count includes the bonus; for example, value 1000 with extraNum 200 shows
        // "1200".
        coinNum.text = (iAPItem.value + iAPItem.extraNum).ToString();
        // Promotion rows get a different outline colour from all other rows.
        coinNum.GetComponent<Outline>().effectColor = isDiscount ? new Color(92 / 255f, 40 / 255f, 205 / 255f) : new Color(110 / 255f, 58 / 255f, 50 / 255f);
        coinNum.GetComponent<RectTransform>().anchoredPosition = new Vector2(228f, hasExtraPercentage ? 24 : 0);
        if (hasExtraPercentage)
        {
            if (isDiscount)
            {
                discountRate.SetActive(true);
                extraPresentText.gameObject.SetActive(false);
                discountRateText.text = iAPItem.extraPercentage + "%";
            }
            else
            {
                discountRate.SetActive(false);
                extraPresentText.gameObject.SetActive(true);
                extraPresentText.text = iAPItem.extraPercentage + "% extra";
            }
        }
        else
        {
            discountRate.SetActive(false);
            extraPresentText.gameObject.SetActive(false);
        }
        removeAds.gameObject.SetActive(iAPItem.isRemoveAds);
        // The price is shown as-is after a "$ " prefix.
        priceText.text = "$ " + iAPItem.price;
    }

    public void OnBuyProduct()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        Purchaser.instance.BuyProductID(iAPItem.productID, PurchaseEntranceType.AddCoin);
    }
}
