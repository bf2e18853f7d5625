/*
 * Wraps one ad place id around an AdPlatform.AdManager and registers itself as that manager's
 * request and event listener. Request callbacks update RequestState and forward to an optional
 * OnRequestListenerWrapper. Show, click and close callbacks send analytics when ad info is
 * present, then forward to an optional OnActionListener. Listeners come from chained setters that
 * ignore null and are cleared after a close that has an action listener, so each show needs its
 * listener set again. RequestListenerWrapper adapts the request interface to two optional Action
 * fields.
 */
using System;
using AdPlatform.core;
using AdPlatform.strategy;
using UnityEngine;
using BaseAd;

namespace WordGo.AdsManager
{
    public class AdWrapper : OnRequestListener, OnAdEventListener
    {
        public enum RequestStateType
        {
            Default,
            Request,
            Success,
            Failure
        }

        private AdPlatform.AdManager adManager;
        private string mADPlaceId;

        /// <summary>
        /// Stays Default until the manager reports a start. AdController only prints it in logs.
        /// </summary>
        public RequestStateType RequestState { get; private set; }

        public AdWrapper(string placeId)
        {
            this.mADPlaceId = placeId;
            adManager = new AdPlatform.AdManager(placeId).setRequestListener(this).setAdEventListener(this);

            RequestState = RequestStateType.Default;
        }

        private OnRequestListenerWrapper mOnRequestListener;
        private OnActionListener mOnActionListener;

        /// <summary>
        /// Null keeps the current listener, so callers can pass only the listener they want to
        /// change.
        /// </summary>
        public AdWrapper SetRequestListenerWrapper(OnRequestListenerWrapper onRequestListener)
        {
            if (onRequestListener != null)
            {
                this.mOnRequestListener = onRequestListener;
            }
            
            return this;
        }

        public AdWrapper SetActionListener(OnActionListener onActionListener)
        {
           if (onActionListener != null)
            {
                this.mOnActionListener = onActionListener;
            }
            
            return this;
        }

        public void hideBanner(string placeId)
        {
           adManager.hideBanner(placeId);
        }

        public void LoadAD(GameObject gameObject)
        {
            adManager.load(gameObject);
        }

        private string placeName;
        private string multiple;

        public bool ShowAD(GameObject gameObject, string placeName, int multiple)
        {
            this.placeName = placeName;
            // A multiple of 3 gives "3 multiple"; 1 or less gives an empty string. This label goes
            // to analytics and close logs.
            this.multiple = multiple > 1? string.Format("{0} multiple", multiple) : string.Empty;
            bool show = adManager.show(gameObject);
            if (!show)
            {
                // A failed show is reported as a close without reward, so the caller's listener
                // resolves at once and is then cleared.
                this.onClose(null, 0, false);
            }
            return show;
        }

        public void LoadAndShowAD(GameObject gameObject)
        {
            adManager.loadAndShow(gameObject);
        }

        public bool IsAdLoaded()
        {
            // Asks the platform's shared cache for this place id; RequestState plays no part.
            return AdPlatform.AdManager.hasCache(mADPlaceId);
        }

        public void RemoveListener()
        {
            Debug.LogWarning("RemoveListener remove mOnActionListener");
            // The request listener is cleared too, so it must be set again before the next load.
            mOnRequestListener = null;
            mOnActionListener = null;
        }

        public void onStart()
        {
            this.RequestState = RequestStateType.Request;
        }

        public void onSuccess(AdInfo adInfo)
        {
            this.RequestState = RequestStateType.Success;
            if (mOnRequestListener != null)
            {
                mOnRequestListener.onRequestSuccess();
            }
        }

        public void onFailure(AdInfo adInfo)
        {
            this.RequestState = RequestStateType.Failure;
            if (mOnRequestListener != null)
            {
                mOnRequestListener.onRequestFailure();
            }
        }

        public void onClick(AdInfo adInfo, int position)
        {
            if (adInfo != null)
            {
                // The first argument of the action builders is false here and true in onShow,
                // separating clicks from impressions.
                GaAnalyticsV4.SendGAData(GaAnalyticsV4.CATEGORY_AD_CLICKS, AdAnalyticsUtils.GetAdAction(false, adInfo.getPlaceId(), placeName, (int)adInfo.getAdType(), adInfo.getAdSource()), multiple);
                AppsFlyerControl.GetInstance().TrackEvent(AdAnalyticsUtils.GetAppsFlyerAction(false, adInfo.getPlaceId(), placeName, (int)adInfo.getAdType(), adInfo.getUnitId(), adInfo.getAdSource()), string.Empty);
            }
            if (mOnActionListener != null)
            {
                mOnActionListener.onClick();
            }
        }

        public void onShow(AdInfo adInfo, int position)
        {
            if (adInfo != null)
            {
                GaAnalyticsV4.SendGAData(GaAnalyticsV4.CATEGORY_AD_IMPRESSIONS, AdAnalyticsUtils.GetAdAction(true, adInfo.getPlaceId(), placeName, (int)adInfo.getAdType(), adInfo.getAdSource()), multiple);
                AppsFlyerControl.GetInstance().TrackEvent(AdAnalyticsUtils.GetAppsFlyerAction(true, adInfo.getPlaceId(), placeName, (int)adInfo.getAdType(), adInfo.getUnitId(), adInfo.getAdSource()), string.Empty);
            }
            if (mOnActionListener != null)
            {
                mOnActionListener.onShow();
            }
        }

        public void onClose(AdInfo adInfo, int position, bool hasReward = false)
        {
            if (adInfo != null)
            {
                Debug.LogFormat("AdController: CloseAd, {0}_{1}_{2}_{3}_{4}.", adInfo.getPlaceId(), placeName, adInfo.getAdType().ToString(), adInfo.getAdSource(), multiple);
            }
            else
            {
                // Without ad info, the place id stored at construction is logged instead.
                Debug.LogFormat("AdController: CloseAd, {0}_{1}_{2}.", mADPlaceId, placeName, multiple);
            }
            if (mOnActionListener != null)
            {
                // The listener is notified before it is cleared. If no action listener was set,
                // the request listener is left in place.
                mOnActionListener.onClose(hasReward);
                RemoveListener();
            }
        }
    }


}



/// <summary>
/// 请求对象
/// </summary>
public class RequestListenerWrapper : OnRequestListenerWrapper
{
    /// <summary>
    /// Both delegates may stay null; the interface methods check before invoking.
    /// </summary>
    public Action OnRequestSuccess;
    public Action OnRequestFailure;
    public void onRequestSuccess()
    {
        if (OnRequestSuccess != null)
        {
            OnRequestSuccess();
        }
    }
    public void onRequestFailure()
    {
        if (OnRequestFailure != null)
        {
            OnRequestFailure();
        }
    }
}
