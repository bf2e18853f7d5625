/// <summary>
/// Base reward record; each subclass sets rewardType so consumers can switch on it and cast.
/// </summary>
public abstract class ActivityReward
{
    public enum ActivityRewardType
    {
        Coins,
        LightPropDiscount,
        VideoHint,
        Hint,
        BuyCoin
    }
    public ActivityRewardType rewardType;
}
