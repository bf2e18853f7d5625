/*
 * Ad placement config for the app-start interstitial: it gives the place id and a request map with
 * an AdMob and a Facebook interstitial entry.
 */
using System;
using System.Collections.Generic;
using AdPlatform.strategy;
using GoogleMobileAds.Api;

namespace WordGo.AdsManager
{
    public class AppStartInterstitialConfig : BasePlaceConfig
    {
        public override string placeId()
        {
            return AdConfigManager.PlaceId.AppStart_Interstitial;
        }

        public override Dictionary<string, Dictionary<int, Type>> requestConfigMap()
        {
            Dictionary<string, Dictionary<int, Type>> requestMap = new Dictionary<string, Dictionary<int, Type>>();
            // Both sources are added to the same requestMap, AdMob first and then Facebook, each
            // with its request type and ad class.
            inflatedRequestConfigMap<AdmobInterstitialRequest, InterstitialAd>(requestMap, AdSource.SOURCE_AM, AdType.TYPE_INTERSTITIAL);
            inflatedRequestConfigMap<FacebookInterstitialRequest, AudienceNetwork.InterstitialAd>(requestMap, AdSource.SOURCE_FB, AdType.TYPE_INTERSTITIAL);
            return requestMap;
        }
    }
}
