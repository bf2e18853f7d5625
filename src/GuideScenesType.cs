/// <summary>
/// Names four guide kinds: hint and shuffle, bonus word, butterfly and coin.
/// </summary>
public enum GuideScenesType
{
    HintAndShuffleGuide,
    BonusWordGuide,
    ButterFlyGuide,
    CoinGuide
}
