/// <summary>
/// Defines four more reward records, each constructor fixing its rewardType: a light-prop discount
/// carrying duration and discount values, two payload-free markers, and a BuyCoin record holding a
/// coin count.
/// </summary>
public class ActivityRewardHintPropDiscount : ActivityReward
{
    public int lightPropDuration;
    public int lightPropDiscount;

    public ActivityRewardHintPropDiscount(int lightPropDuration, int lightPropDiscount)
    {
        rewardType = ActivityRewardType.LightPropDiscount;
        // The daily spinner creates these with duration 1 and discounts of 15, 30 or 50.
        this.lightPropDiscount = lightPropDiscount;
        this.lightPropDuration = lightPropDuration;
    }
}

public class ActivityRewardVideoHint : ActivityReward
{
    public ActivityRewardVideoHint()
    {
        rewardType = ActivityRewardType.VideoHint;
    }
}

public class ActivityHint : ActivityReward
{
    public ActivityHint()
    {
        rewardType = ActivityRewardType.Hint;
    }
}

public class ActivityBuyCoin : ActivityReward
{
    public int coinnum;

    public ActivityBuyCoin(int coinsnum)
    {
        rewardType = ActivityRewardType.BuyCoin;
        coinnum = coinsnum;
    }
}
