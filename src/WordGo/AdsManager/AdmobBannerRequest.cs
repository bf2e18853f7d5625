/*
 * Subclass of AdMobBannerBaseRequest whose constructor only forwards the unit id and GameObject to
 * the base.
 */
using UnityEngine;
using BaseAd;
using AdPlatform.strategy;

namespace WordGo.AdsManager
{
    public class AdmobBannerRequest : AdMobBannerBaseRequest
    {
        public AdmobBannerRequest(string unitId, GameObject gameObject) : base(unitId, gameObject)
        {
        }      
    }
}
