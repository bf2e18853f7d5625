/*
 * Coin payout shown after a rewarded video: Show spawns a coin-reward animation for the ad
 * controller's amount and closes itself when it finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoinsRewardVideoDialog : Dialog
{
    public GameObject coinsReward;
    public RectTransform content;
    public Image mask;
    
    public override void Show()
    {
        base.Show();
        InitCoinsRewardDialog();
    }

    private void InitCoinsRewardDialog()
    {
        // The dimming mask appears only when another dialog is already open beneath this one.
        mask.gameObject.SetActive(DialogController.instance.dialogs.Count > 1);
        int coinsNum = AdController.Instance.GetRewardVideoCoinsNum();
        if (coinsNum == 0)
        {
            // A zero amount from the ad controller is replaced by a random 45 to 75, logged under
            // a different analytics label.
            coinsNum = Random.Range(45, 76);
            AnalyticsUtils.SendGoldCoinChange(true, "GoldCoinAcquisition_Video", coinsNum, 0);
        }
        else
        {
            AnalyticsUtils.SendGoldCoinChange(true, "GoldCoinAcquisition_CompleteVideo", coinsNum, 0);
        }
        coinsNum = (coinsNum == 0 ? Random.Range(45, 76) : coinsNum);
        var mCoinsReward = InstantiateCoinsReward();
        if (mCoinsReward != null)
        {
            mCoinsReward.mOnAnimCompleted = delegate
            {
                Debug.Log("关闭奖励弹框");
                // The Close override does nothing, so base.Close here is the only way this dialog
                // closes.
                mCoinsReward.HideCoinsBg(); base.Close();
            };
            mCoinsReward.StartReward(coinsNum, 1, null);
        }
    }

    private CoinsReward InstantiateCoinsReward()
    {
        GameObject coins = Instantiate(coinsReward);
        coins.transform.SetParent(content);
        coins.transform.localScale = new Vector3(1, 1, 1);
        coins.transform.localPosition = new Vector3(0, 0, 0);
        coins.GetComponent<RectTransform>().offsetMax = new Vector2(0f, 0f);
        coins.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
        return coins.GetComponent<CoinsReward>();
    }
    public override void Close()
    {

    }
}
