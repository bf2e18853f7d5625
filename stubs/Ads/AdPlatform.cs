// Stand-in for the in-house ad SDK (headless): every load fills a frame later; a shown ad closes a frame later, rewarded.
using System;
using System.Collections.Generic;
using AdPlatform.core;
using AdPlatform.strategy;
using StandIns;
using UnityEngine;

namespace AdPlatform.core
{
    public class AdInfo
    {
        readonly string placeId, adSource, unitId;
        readonly int adType;

        public AdInfo(string placeId, int adType, string adSource, string unitId)
        {
            this.placeId = placeId;
            this.adType = adType;
            this.adSource = adSource;
            this.unitId = unitId;
        }

        public string getPlaceId() { return placeId; }
        public int getAdType() { return adType; }
        public string getAdSource() { return adSource; }
        public string getUnitId() { return unitId; }
    }

    public interface OnRequestListener
    {
        void onStart();
        void onSuccess(AdInfo adInfo);
        void onFailure(AdInfo adInfo);
    }

    public interface OnAdEventListener
    {
        void onClick(AdInfo adInfo, int position);
        void onShow(AdInfo adInfo, int position);
        void onClose(AdInfo adInfo, int position, bool hasReward);
    }
}

namespace AdPlatform.strategy
{
    public static class AdSource
    {
        public const string SOURCE_AM = "am";
        public const string SOURCE_FB = "fb";
        public const string SOURCE_UNITY = "unity";
    }

    public static class AdType
    {
        public const int TYPE_BANNER = 2;
        public const int TYPE_INTERSTITIAL = 3;
        public const int TYPE_REWARD_VIDEO = 4;
    }

    public abstract class BasePlaceConfig
    {
        public abstract string placeId();
        public abstract Dictionary<string, Dictionary<int, Type>> requestConfigMap();

        // Registers TRequest as the request class of (source, adType); TAd is the SDK's ad type, unused here.
        protected void inflatedRequestConfigMap<TRequest, TAd>(Dictionary<string, Dictionary<int, Type>> map, string source, int adType)
        {
            Dictionary<int, Type> byType;
            if (!map.TryGetValue(source, out byType)) map[source] = byType = new Dictionary<int, Type>();
            byType[adType] = typeof(TRequest);
        }
    }

    public class StrategyConfig
    {
        static readonly StrategyConfig single = new StrategyConfig();
        readonly Dictionary<string, BasePlaceConfig> places = new Dictionary<string, BasePlaceConfig>();

        public static StrategyConfig instance() { return single; }
        public void addPlaceConfig(BasePlaceConfig config) { places[config.placeId()] = config; }

        internal BasePlaceConfig get(string placeId)
        {
            BasePlaceConfig config;
            return places.TryGetValue(placeId, out config) ? config : null;
        }
    }

    public class UnityRewardWrapper
    {
    }

    // The request classes only hold what they are made with.
    public class BaseAdRequest
    {
        protected readonly string unitId;
        protected readonly GameObject gameObject;

        public BaseAdRequest(string unitId, GameObject go)
        {
            this.unitId = unitId;
            gameObject = go;
        }

        public string getUnitId() { return unitId; }
    }

    public class FacebookRewardViewBaseRequest : BaseAdRequest
    {
        public FacebookRewardViewBaseRequest(string unitId, GameObject go) : base(unitId, go) { }
    }

    public class UnityRewardVideoBaseRequest : BaseAdRequest
    {
        public UnityRewardVideoBaseRequest(string unitId, GameObject go) : base(unitId, go) { }
    }
}

namespace BaseAd
{
    public class AdMobBannerBaseRequest : BaseAdRequest
    {
        public AdMobBannerBaseRequest(string unitId, GameObject go) : base(unitId, go) { }
    }

    public class AdMobInterstitialAdBaseRequest : BaseAdRequest
    {
        public AdMobInterstitialAdBaseRequest(string unitId, GameObject go) : base(unitId, go) { }
    }

    public class AdMobRewardVideoRequest : BaseAdRequest
    {
        public AdMobRewardVideoRequest(string unitId, GameObject go) : base(unitId, go) { }
    }

    public class FacebookBannerBaseRequest : BaseAdRequest
    {
        public FacebookBannerBaseRequest(string unitId, GameObject go) : base(unitId, go) { }
    }

    public class FacebookInterstitialBaseRequest : BaseAdRequest
    {
        public FacebookInterstitialBaseRequest(string unitId, GameObject go) : base(unitId, go) { }
    }
}

namespace AdPlatform
{
    public class AdManager
    {
        // Filled places, shared by every manager; dropped when HeadlessPlayer.Reset() ends the world they were filled in.
        static readonly Dictionary<string, AdInfo> filled = new Dictionary<string, AdInfo>();
        static UnityEngine.Object fillWorld;

        readonly string placeId;
        OnRequestListener requestListener;
        OnAdEventListener eventListener;

        public AdManager(string placeId)
        {
            this.placeId = placeId;
        }

        public static void init(int appId, string productName, bool b, bool debug)
        {
        }

        public static bool hasCache(string placeId)
        {
            return Filled().ContainsKey(placeId);
        }

        public AdManager setRequestListener(OnRequestListener listener)
        {
            requestListener = listener;
            return this;
        }

        public AdManager setAdEventListener(OnAdEventListener listener)
        {
            eventListener = listener;
            return this;
        }

        public void load(GameObject go)
        {
            Load(go, null);
        }

        public void loadAndShow(GameObject go)
        {
            Load(go, () => show(go));
        }

        public bool show(GameObject go)
        {
            AdInfo info;
            if (!Filled().TryGetValue(placeId, out info)) return false;
            Console.WriteLine("[ad] show place {0} {1} type {2}", placeId, info.getAdSource(), info.getAdType());
            if (eventListener != null) eventListener.onShow(info, 0);
            // A banner stays up until hidden; other ads play to their end and are reported as watched.
            if (info.getAdType() != AdType.TYPE_BANNER)
            {
                NextFrame.Run(() =>
                {
                    filled.Remove(placeId);
                    if (eventListener != null) eventListener.onClose(info, 0, true);
                });
            }
            return true;
        }

        public void hideBanner(string placeId)
        {
            Console.WriteLine("[ad] hide banner {0}", placeId);
        }

        void Load(GameObject go, Action then)
        {
            if (requestListener != null) requestListener.onStart();
            NextFrame.Run(() =>
            {
                AdInfo info = Request(go);
                if (info == null)
                {
                    if (requestListener != null) requestListener.onFailure(new AdInfo(placeId, 0, null, null));
                    return;
                }
                Filled()[placeId] = info;
                fillWorld = NextFrame.World;
                if (requestListener != null) requestListener.onSuccess(info);
                if (then != null) then();
            });
        }

        // Makes the first request class the place's config names, as the SDK would, to prove the config.
        AdInfo Request(GameObject go)
        {
            BasePlaceConfig config = StrategyConfig.instance().get(placeId);
            if (config == null) return null;
            foreach (var source in config.requestConfigMap())
            {
                foreach (var type in source.Value)
                {
                    string unitId = source.Key + "-unit-" + placeId;
                    Activator.CreateInstance(type.Value, unitId, go);
                    return new AdInfo(placeId, type.Key, source.Key, unitId);
                }
            }
            return null;
        }

        static Dictionary<string, AdInfo> Filled()
        {
            if (fillWorld == null) filled.Clear();
            return filled;
        }
    }
}
