/*
 * Holds the AppsFlyer event-name constants and a single persistent component that AnalyticsUtils
 * reaches through GetInstance to call TrackEvent. The instance is created on the first request on
 * its own GameObject and marked DontDestroyOnLoad, so it survives scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class AppsFlyerControl : MonoBehaviour {




    #region KAppsFlyerEvent/Action/Values
    //ShowCoinShopPage
    //ClickPrice1.99_520
    //PurchaseSuccess_Price1.99_520
    public const string ACTION_ADSDK_SHOW = "WG_{0}_{1}_<{2}>_{3}_Show";
    /// <summary>
    /// Unlike the GaAnalyticsV4 constants of the same name, these ad-SDK formats take four
    /// arguments and wrap the third in angle brackets.
    /// </summary>
    public const string ACTION_ADSDK_CLICK = "WG_{0}_{1}_<{2}>_{3}_Click";

    public const string Category_CoinShop_Show = "ShowCoinShopPage";
    /// <summary>
    /// These have the same shape as the actions AnalyticsUtils builds by concatenation;
    /// ClickPrice{0}_{1} with 1.99 and 520 yields ClickPrice1.99_520.
    /// </summary>
    public const string Action_Shop_Click_Product = "ClickPrice{0}_{1}";
    public const string Action_Shop_Click_LimiteProduct = "ClickLimitedPrice{0}_{1}";
    public const string Action_Shop_PurchaseSuccess_Product = "PurchaseSuccess_Price{0}_{1}";
    public const string Action_Shop_PurchaseSuccess_LimiteProduct = "PurchaseSuccess_LimitedPrice{0}_{1}";

    //RemoveAdPage
    //ClickBuyRemoveAd
    //RemoveAdPurchased
    public const string Category_NoAd_InternerstitalAdShowAfter_Show = "ShowPurchaseRemoveAdPage";
    public const string Category_NoAd_InternerstitalAdShowAfter_Click = "ClickBuyRemoveAd";
    public const string Category_NoAd_InternerstitalAdShowAfter_Success = "RemoveAdPurchased";

    //PurchaseLimitedPageShow
    //ClickBuyLimited
    //LimitedPurchased
    public const string Category_Promotion_Show = "ShowPurchaseLimitedPage";
    public const string Category_Promotion_Click = "ClickBuyLimited";
    public const string Category_Promotion_Success = "LimitedPurchased";

    //LuckySpin
    public const string Category_LuckySpin_Promotion_Show = "ShowPurchaseLuckySpinPage";
    public const string Category_LuckySpin_Promotion_Click = "ClickBuyLuckySpin";
    public const string Category_LuckySpin_Promotion_Success = "LuckySpinPurchased";

    #endregion
  

    /// <summary>
    /// Static reference to the one component that GetInstance hands out; it is null until the first
    /// call.
    /// </summary>
    static AppsFlyerControl Instance;


    public static AppsFlyerControl GetInstance()
    {
        if (Instance == null)
        {
          GameObject  AppsFlyer = new GameObject();
            AppsFlyer.name = "Analytics_AppsFlyerControl";
            AppsFlyer.AddComponent<AppsFlyerControl>();
            // The component is added and then fetched again with GetComponent; later calls skip
            // this block and return the stored reference.
            Instance = AppsFlyer.GetComponent<AppsFlyerControl>();
            GameObject.DontDestroyOnLoad(AppsFlyer);
        }
        return Instance;

    }
	// Use this for initialization
	void Start () {
		
	}

    public void PurchaseEvent()
    {

    }
    public void TrackEventDictionary(string eventName, Dictionary<string, string> eventValues)
    {
      
    }
	
	public void TrackEvent( string eventName,  string eventValue) {
       
    }

    public void didReceiveConversionData(string conversionData) {
    }

    public void didReceiveConversionDataWithError(string error) {
    
    }

    public void onAppOpenAttribution(string validateResult) {
    }

    public void onAppOpenAttributionFailure(string error) {

    }
    

}
