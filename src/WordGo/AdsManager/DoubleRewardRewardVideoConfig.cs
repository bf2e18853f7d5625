using System;
using System.Collections.Generic;
using AdPlatform.strategy;
using GoogleMobileAds.Api;

namespace WordGo.AdsManager
{
    public class DoubleRewardRewardVideoConfig : BasePlaceConfig
    {
        public override string placeId()
        {
            return AdConfigManager.PlaceId.DoubleReward_RewardVideo;
        }

        public override Dictionary<string, Dictionary<int, Type>> requestConfigMap()
        {
            Dictionary<string, Dictionary<int, Type>> requestMap = new Dictionary<string, Dictionary<int, Type>>();
            inflatedRequestConfigMap<AdmobRewardVideoRequest, RewardBasedVideoAd>(requestMap, AdSource.SOURCE_AM, AdType.TYPE_REWARD_VIDEO);
            inflatedRequestConfigMap<FacebookRewardVideoRequest, AudienceNetwork.RewardedVideoAd>(requestMap, AdSource.SOURCE_FB, AdType.TYPE_REWARD_VIDEO);
            inflatedRequestConfigMap<UnityRewardVideoRequest, UnityRewardWrapper>(requestMap, AdSource.SOURCE_UNITY, AdType.TYPE_REWARD_VIDEO);
            return requestMap;
        }
    }
}
