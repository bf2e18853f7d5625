/// <summary>
/// Coin reward whose constructor tags it Coins; multiple defaults to 1 when omitted.
/// </summary>
public class ActivityRewardCoins : ActivityReward
{
    public int coinsNum;
    public int multiple;

    public ActivityRewardCoins(int coinsNum, int multiple = 1)
    {
        rewardType = ActivityRewardType.Coins;
        this.coinsNum = coinsNum;
        this.multiple = multiple;
    }
}
