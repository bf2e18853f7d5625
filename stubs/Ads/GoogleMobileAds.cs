// Stand-in for Google Mobile Ads (headless): only the ad types the place configs name.
namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
    }

    public class InterstitialAd
    {
    }

    public class BannerView
    {
    }
}
