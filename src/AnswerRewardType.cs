/// <summary>
/// Four answer reward kinds, with None as the default value 0.
/// </summary>
public enum AnswerRewardType
{
    None,
    Word,
    Coin,
    Butterfly
}
