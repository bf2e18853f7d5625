// Stand-in for Google Mobile Ads (headless): only the type the place configs name.
namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
    }
}
