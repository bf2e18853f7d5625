/*
 * Defines the placement config for the level-result reward video, place id "7". It maps three ad
 * sources (AdMob, Facebook Audience Network and Unity) to a reward-video request class and its SDK
 * ad class, using the BasePlaceConfig helper.
 */
using System;
using System.Collections.Generic;
using AdPlatform.strategy;
using GoogleMobileAds.Api;

namespace WordGo.AdsManager
{
	public class LevelResultRewardRewardVideo:BasePlaceConfig
    {
        public override string placeId()
        {
            return AdConfigManager.PlaceId.LevelResultReward_RewardVideo;
        }

        public override Dictionary<string, Dictionary<int, Type>> requestConfigMap()
        {
			// A new map is built on each call, passed to each helper call and then returned.
			Dictionary<string, Dictionary<int, Type>> requestMap = new Dictionary<string, Dictionary<int, Type>>();
            inflatedRequestConfigMap<AdmobRewardVideoRequest, RewardBasedVideoAd>(requestMap, AdSource.SOURCE_AM, AdType.TYPE_REWARD_VIDEO);
            inflatedRequestConfigMap<FacebookRewardVideoRequest, AudienceNetwork.RewardedVideoAd>(requestMap, AdSource.SOURCE_FB, AdType.TYPE_REWARD_VIDEO);
            inflatedRequestConfigMap<UnityRewardVideoRequest, UnityRewardWrapper>(requestMap, AdSource.SOURCE_UNITY, AdType.TYPE_REWARD_VIDEO);
			return requestMap;
        }
    }
}
