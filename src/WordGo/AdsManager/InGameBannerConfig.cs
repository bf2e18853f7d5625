/*
 * Names the in-game banner place and builds a new request map on each call. The map registers
 * AdmobBannerRequest with Google Mobile Ads' BannerView under AdSource.SOURCE_AM, and
 * FacebookBannerRequest with Audience Network's AdView under AdSource.SOURCE_FB, both as
 * TYPE_BANNER.
 */
using System;
using System.Collections.Generic;
using AdPlatform.strategy;
using GoogleMobileAds.Api;

namespace WordGo.AdsManager
{
    public class InGameBannerConfig : BasePlaceConfig
    {
        public override string placeId()
        {
            return AdConfigManager.PlaceId.InGame_Banner;
        }

        public override Dictionary<string, Dictionary<int, Type>> requestConfigMap()
        {
            Dictionary<string, Dictionary<int, Type>> requestMap = new Dictionary<string, Dictionary<int, Type>>();
            inflatedRequestConfigMap<AdmobBannerRequest, BannerView>(requestMap, AdSource.SOURCE_AM, AdType.TYPE_BANNER);
            inflatedRequestConfigMap<FacebookBannerRequest, AudienceNetwork.AdView>(requestMap, AdSource.SOURCE_FB, AdType.TYPE_BANNER);
            return requestMap;
        }
    }
}
