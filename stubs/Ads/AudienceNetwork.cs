// Stand-in for Audience Network (headless): only the types the place configs and requests name.
namespace AudienceNetwork
{
    public class RewardedVideoAd
    {
    }

    public class InterstitialAd
    {
    }
}
