/*
 * Dialog offering 200 coins for watching a rewarded video. Showing it and tapping the video area
 * each send an analytics event, and the dialog closes before the video is requested. Only a
 * successful video close marks the first reward as taken and shows the double-coins reward for 200
 * coins.
 */
using UnityEngine;

public class FirstLevelReward : Dialog
{
    public GameObject mWatchVideoArea;


    protected override void Start()
    {
        base.Start();
        // The click listener is attached at runtime in Start, so taps on this area go to
        // OnWatchVideoClicked.
        UIEventListener listener = mWatchVideoArea.AddComponent<UIEventListener>();
        listener.OnClick += delegate (GameObject gb)
        {
            OnWatchVideoClicked();
        };
    }

    public override void Show()
    {
        base.Show();
        GaAnalyticsV4.SendGAData("ShowNewUserCoin200", "ShowNewUserCoin200", "");
    }

    public void OnWatchVideoClicked()
    {
        //埋点
        Sound.instance.PlayButton();
        GaAnalyticsV4.SendGAData("ClickNewUserCoin200", "ClickNewUserCoin200", "");

        Close();

        AdController.Instance.ShowAndRequestRewardVideo("6", new ActionListener()
        {
            OnClose = (isSuccess) =>
            {
                // A failed or skipped video grants nothing and leaves IsFirstRewarded unchanged.
                if (isSuccess)
                {
                    GaAnalyticsV4.SendGAData("ClaimNew200Coins", "ClaimNew200Coins", "");
                    Prefs.IsFirstRewarded = true;
                    MonoUtils.instance.ShowDoubleCoinsReward(200, DoubleCoinReward.DoubleTypeSource.FirstReward);

                    AnalyticsUtils.SendGoldCoinChange(true, "GoldCoinAcquisition_VideoNew", 200, 0);
                }
            }
        });
    }

    public void OnCloseClicked()
    {
        Sound.instance.PlayButton();
        Close();
    }
}
