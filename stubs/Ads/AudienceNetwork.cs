// Stand-in for Audience Network (headless): only the ad types the place configs and requests name.
namespace AudienceNetwork
{
    public class RewardedVideoAd
    {
    }

    public class InterstitialAd
    {
    }

    public class AdView
    {
    }
}
