/*
 * Subclass of AdMobRewardVideoRequest whose constructor only passes the unit id and GameObject to
 * the base.
 */
using AdPlatform.strategy;
using BaseAd;
using UnityEngine;

namespace WordGo.AdsManager
{
    public class AdmobRewardVideoRequest : AdMobRewardVideoRequest
    {
        public AdmobRewardVideoRequest(string unitId, GameObject gameObject) : base(unitId, gameObject)
        {
        }

    }
}
