/// <summary>
/// The kinds of promotion a Promote describes; StarterPack is fixed at zero.
/// </summary>
public enum PromoteType
{
    StarterPack = 0,
    RemoveAds,
    LuckySpin
}
