/*
 * Subclass of FacebookInterstitialBaseRequest that passes the unit id and GameObject to the base
 * constructor and logs a message when created.
 */
using AdPlatform.strategy;
using AudienceNetwork;
using BaseAd;
using UnityEngine;

namespace WordGo.AdsManager
{
    public class FacebookInterstitialRequest : FacebookInterstitialBaseRequest
    {
        InterstitialAd interstitialAd;
        public FacebookInterstitialRequest(string unitId, GameObject gameObject) : base(unitId, gameObject)
        {
            Debug.Log("Facebook自定义插屏请求。");
        }     
    }
}
