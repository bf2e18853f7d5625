/*
 * Subclass of FacebookBannerBaseRequest that forwards its constructor arguments to the base and
 * logs a message when created.
 */
using UnityEngine;
using BaseAd;
using AdPlatform.strategy;

namespace WordGo.AdsManager
{
    public class FacebookBannerRequest : FacebookBannerBaseRequest
    {
        public FacebookBannerRequest(string unitId, GameObject gameObject) : base(unitId, gameObject)
        {
            Debug.Log("Facebook自定义Banner请求");
        }

    }
}
