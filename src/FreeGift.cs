/*
 * Keeps a free-gift button visible only while Prefs.IsFirstRewarded is false and the ad controller
 * says reward video "6" can show. It hides the button when CUtils.isFirstLevelNotLock is true, and
 * it re-checks at start and on every ShownRewardVideo event.
 */
using UnityEngine;
using Bravivio;

public class FreeGift : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		AdController.Instance.ShownRewardVideo += Show;
		Show ();
	}

	void OnDestroy()
	{
		AdController.Instance.ShownRewardVideo -= Show;
	}

	void Show()
	{
        if (CUtils.isFirstLevelNotLock())
        {
            gameObject.SetActive(false);
            return;
        }
		gameObject.SetActive (!(Prefs.IsFirstRewarded) && (AdController.Instance.CheckRewardVideoCanShow ("6")));
	}

	public void OnFreeClicked()
	{
		MonoUtils.instance.ShowFirstLevelReward ();
	}
}
