/*
 * Shows the promotion held in PromoteController.nowPromote: title, picture, discount badge and
 * store price, and hands buy clicks back to PromoteController. When the promotion appeared as a
 * popup, opening it sends a show event for remove-ads or the starter pack. Closing a starter-pack
 * popup sends a cancel event after the dialog has fully closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromoteDialog : Dialog
{
    public Image promoteImage;
    public Image promoteDiscount;
    public Text promoteTitle;
    public Image promoteTitleImage;
    public Text promotePrice;
    public Button buyButton;
    public Button closeButton;

    private Promote promote;

    protected override void Start()
    {
        base.Start();

        buyButton.onClick.AddListener(OnBuyClick);
        closeButton.onClick.AddListener(OnCloseClick);

        InitPromoteDialog();

        if (promote.type == PromoteType.RemoveAds && PromoteController.instance.nowIsPopup)
        {
            AnalyticsUtils.SendAnalyticsEvent("ShowPurchaseRemoveAdPage", "ShowPurchaseRemoveAdPage", "InterstitialAds", "ShowPurchaseRemoveAdPage", true, 0);
        }
        else if (promote.type == PromoteType.StarterPack && PromoteController.instance.nowIsPopup)
        {
            AnalyticsUtils.SendAnalyticsEvent("ShowPurchaseLimitedPage", "ShowPurchaseLimitedPage", string.Empty, "ShowPurchaseLimitedPage", true, 0);
        }
    }

    private void InitPromoteDialog()
    {
        promote = PromoteController.instance.nowPromote;

        // A title image, when active and given a sprite, wins over the text title, which is only
        // filled from the package name as a fallback.
        if (promoteTitleImage != null && promoteTitleImage.gameObject.activeSelf && promote.titleSprite != null)
        {
            promoteTitleImage.sprite = promote.titleSprite;
        }
        else if (promoteTitle != null && promoteTitle.gameObject.activeSelf && !string.IsNullOrEmpty(promote.package))
        {
            promoteTitle.text = promote.package;
        }

        if (promoteImage != null && promote.promoteSprite != null)
        {
            promoteImage.sprite = promote.promoteSprite;
            promoteImage.SetNativeSize();
        }
        if (promoteDiscount != null)
        {
            // The badge is hidden for a discount of 0 or less; a discount of 30 shows "30%".
            promoteDiscount.gameObject.SetActive(promote.promoteDiscount > 0);
            if (promote.promoteDiscount > 0)
            {
                promoteDiscount.GetComponentInChildren<Text>().text = promote.promoteDiscount + "%";
            }
        }

        Purchaser.IAPItem item = Purchaser.instance.GetIAPItem(promote.productId);
        // The price is filled only when the product is known to Purchaser.
        if (promotePrice != null && item != null)
        {
            promotePrice.text = "$ " + item.price;
        }
    }

    private void OnBuyClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        PromoteController.instance.OnPromotionBuyClick(promote);
    }

    private void OnCloseClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);

        if (promote.type == PromoteType.StarterPack && PromoteController.instance.nowIsPopup)
        {
            // Subscribed before Close so it runs when the close completes.
            onDialogCompleteClosed += SendCloseGA;
        }

        Close();
    }

    private void SendCloseGA()
    {
        GaAnalyticsV4.SendGAData("ClickBuyLimited", "ClickBuyLimited_Cancel", string.Empty);
        // Unsubscribes itself so the event is sent only once.
        onDialogCompleteClosed -= SendCloseGA;
    }

    public override void Update()
    {
        // Escape takes the same path as the close button, and only when this is the current
        // dialog.
        if (enableEscape && Input.GetKeyDown(KeyCode.Escape) && DialogController.instance.current.Equals(this)) 
        {
            OnCloseClick();
        }
    }
}
