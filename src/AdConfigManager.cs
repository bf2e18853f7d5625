/*
 * Runs one-time ad setup. It registers one strategy config per placement with the shared
 * StrategyConfig instance, then calls AdManager.init with the app id, the Unity product name and
 * the debug flag. A static flag makes repeated init calls do nothing. PlaceId holds the string ids
 * "1" to "8", which AdAnalyticsUtils parses back to ints to name placements.
 */
using WordGo.AdsManager;
using AdPlatform.strategy;
using UnityEngine;
using System.Diagnostics.CodeAnalysis;
using AdPlatform;

public class AdConfigManager
{
    public const int AppId = 121;

    //unity ads
    public const string UnityAdsId = "YOUR_UNITY_ADS_GAME_ID";
	
	/// <summary>
	/// This flag is set before any setup work runs, so if setup throws, later init calls will not
	/// retry.
	/// </summary>
	private static bool inited=false;

    /// <summary>
    /// These ids match the cases in AdAnalyticsUtils.GetAdPlaceName, so a new placement needs an
    /// entry there too or it is reported as unknown.
    /// </summary>
    public class PlaceId
    {
        public const string AppStart_Interstitial = "1";
        public const string GameOver_Interstitial = "2";
        public const string InGame_Banner = "3";
        public const string RewardCoins_RewardVideo = "4";
        public const string DoubleReward_RewardVideo = "5";
        public const string NewUserReward_RewardVideo = "6";
        public const string LevelResultReward_RewardVideo = "7";
        public const string LuckySpin_RewardVideo = "8";
    }

    public static void init()
    {
		if(inited==false)
		{
			inited=true;

			// The placement configs are added before AdManager.init runs.
			addPlaceConfig ();

			AdManager.init(AppId, UnityEngine.Application.productName,true, ApplicationConfig.AdDebugEnable);
		}
    }

	private static void addPlaceConfig()
	{
		StrategyConfig.instance().addPlaceConfig(new AppStartInterstitialConfig());
		StrategyConfig.instance().addPlaceConfig(new GameOverInterstitialConfig());
		StrategyConfig.instance().addPlaceConfig(new InGameBannerConfig());
		StrategyConfig.instance().addPlaceConfig(new RewardCoinsRewardVideoConfig());
		StrategyConfig.instance().addPlaceConfig(new DoubleRewardRewardVideoConfig());
		StrategyConfig.instance().addPlaceConfig(new NewUserRewardRewardVideoConfig());
		StrategyConfig.instance().addPlaceConfig(new LevelResultRewardRewardVideo());
        // This is the eighth registration, giving one config for each PlaceId constant.
        StrategyConfig.instance().addPlaceConfig(new LuckySpinRewardVideo());
    }
}
