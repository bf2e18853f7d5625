/// <summary>
/// What a Promote's reward grants: ad removal or an amount of currency.
/// </summary>
public enum RewardType
{
    RemoveAds,
    Currency
}
