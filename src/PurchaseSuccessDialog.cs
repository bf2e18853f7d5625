/*
 * On each Show, reads the product just bought from Purchaser.m_NowPurchaseInfo, shows its total
 * coins and creates a CoinsReward animation stretched over rewardContent. Close does nothing until
 * that animation's completion callback sets isCanClickBtn.
 */
using UnityEngine;
using UnityEngine.UI;


public class PurchaseSuccessDialog : Dialog
{
    public RectTransform rewardContent;
    public Button closeBtn;
    public Text coinNum;
    public Image mask;
    public GameObject mCoinsReward;

    private CoinsReward coinsReward;

    private bool isCanClickBtn;

    protected override void Start()
    {
        base.Start();

        closeBtn.onClick.AddListener(OnCloseBtnClick);
    }

    public override void Show()
    {
        base.Show();
        mask.gameObject.SetActive(DialogController.instance.dialogs.Count > 1);
        InitPurchaseSuccessDialog();
    }

    private void InitPurchaseSuccessDialog()
    {
        // Closing is locked again on every Show until the new animation reports completion.
        isCanClickBtn = false;
        string mProductId = Purchaser.instance.m_NowPurchaseInfo.productId;
        Purchaser.IAPItem mIAPItem = Purchaser.instance.GetIAPItem(mProductId);
        // Base coins plus bonus: 500 and 100 show "600Coins".
        int allValue = mIAPItem.value + mIAPItem.extraNum;
        coinNum.text = allValue.ToString() + "Coins";

        GameObject mObject = Instantiate(mCoinsReward);
        mObject.transform.SetParent(rewardContent);
        mObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        mObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        // Zero offsets stretch the instance to fill rewardContent.
        mObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        mObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);

        coinsReward = mObject.GetComponent<CoinsReward>();
        if (coinsReward != null)
        {
            coinsReward.mOnAnimCompleted = delegate
            {
                isCanClickBtn = true;
            };
            // The product image is looked up by matching the item's sprite name in
            // Purchaser.productSprite.
            coinsReward.SetCoinsUI(allValue, 420.0f, Purchaser.instance.productSprite.Find((Sprite x) => x.name.Equals(mIAPItem.spriteName)), true);
        }
        else 
        {
            Debug.LogError("I can't find CoinsReward.");
        }
    }

    private void OnCloseBtnClick()
    {
        PlayButton();
        Close();
    }

    public override void Close()
    {
        if (isCanClickBtn)
        {
            if (coinsReward != null) 
            {
                coinsReward.HideCoinsBg();
            }
            base.Close();
        }
    }
}
