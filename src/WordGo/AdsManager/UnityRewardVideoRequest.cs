/*
 * Subclass of UnityRewardVideoBaseRequest that passes its arguments to the base constructor, then
 * logs a message with the unit id read back from the base.
 */
using AdPlatform.strategy;
using UnityEngine;

namespace WordGo.AdsManager
{
    /// <summary>
    /// UnitAd Reward Video
    /// </summary>
    public class UnityRewardVideoRequest : UnityRewardVideoBaseRequest
    {
        public UnityRewardVideoRequest(string unitId, GameObject gameObject) : base(unitId, gameObject)
        {
            Debug.LogFormat("Unity 激励视频广告请求(没有实际请求操作)，{0}。", getUnitId());
        }
    }
}
