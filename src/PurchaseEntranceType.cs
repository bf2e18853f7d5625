/// <summary>
/// Where a purchase was started from; Purchaser keeps it and sends it to purchase analytics.
/// </summary>
public enum PurchaseEntranceType
{
    AddCoin,
    CoinNotEnough_Hint,
    CoinNotEnough_Pictionary,
    CoinNotEnough_ChallengeMode,
    CoinNotEnough_ChallengeOutOfMove,
    RemoveAds_ClickBtn,
    RemoveAds_PopUp,
    StarterPack,
    LuckySpin_Promote
}
