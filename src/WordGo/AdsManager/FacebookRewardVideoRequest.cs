/*
 * Subclass of FacebookRewardViewBaseRequest that forwards the unit id and GameObject to the base
 * constructor and logs a line on creation.
 */
using AdPlatform.strategy;
using UnityEngine;

namespace WordGo.AdsManager
{
    /// <summary>
    /// 自定义Facebook 激励视频广告请求
    /// </summary>
    public class FacebookRewardVideoRequest : FacebookRewardViewBaseRequest
    {
        public FacebookRewardVideoRequest(string unitId, GameObject gameObject) : base(unitId, gameObject)
        {
            Debug.Log("自定义Facebook激励视频请求");
        }

    }
}
