/*
 * Home-menu button that opens the remove-ads offer and hides itself once ads are removed; the
 * "updateview" event refreshes its visibility.
 */
using Bravivio;
using UnityEngine;

public class HomeMenuNoAd : MyButton
{
	protected override void Start ()
	{
		base.Start ();
		EventCenters.EventCenter.AddEventListener ("updateview", UpdateNoAdStatus);
		// Dispatching right after subscribing sets this button's visibility at once rather than on
		// a later update.
		EventCenters.EventCenter.DispatchEvent (new EventCenters.ZEvent ("updateview"));
    }

	public override void OnButtonClick ()
	{
		if (QSingleton<GameData>.Instance ().isHomeMenuIsPopUp)
		{
			return;
		}

		base.OnButtonClick ();
		GaAnalyticsV4.SendGAData ("ShowPurchaseRemoveAdPage", "ShowPurchaseRemoveAdPage", "Home");
		AppsFlyerControl.GetInstance ().TrackEvent ("ShowPurchaseRemoveAdPage", "Home");
		PromoteController.instance.SetPromoteAndCheck (PromoteType.RemoveAds, false);
	}

	public void UpdateNoAdStatus(EventCenters.ZEvent ev)
	{
		if (CUtils.IsAdsRemoved ())
		{
			gameObject.SetActive (false);
		} else
		{
			gameObject.SetActive (true);
		}
    }

    private void OnDestroy()
    {
		// Unsubscribes so the event center keeps no delegate to a destroyed object.
		EventCenters.EventCenter.RemoveEventListener ("updateview", UpdateNoAdStatus);
    }
}
