/*
 * At Start, applies debug options set in the inspector: setting the coin balance, marking levels
 * as unlocked, and wiping all saved prefs.
 */
using UnityEngine;

public class DevelopmentOnly : MonoBehaviour {

	public bool setRuby;
    public int ruby;
    public bool unlockAllLevels;
    public bool clearAllPlayerPrefs;

	void Start() {
		if (setRuby) {
			CurrencyController.SetBalance(ruby);
		}
		
		if (unlockAllLevels) {
			Prefs.unlockedWorld = 2;
			Prefs.unlockedSubWorld = 0;
			Prefs.unlockedLevel = 0;
		}
		
		if (clearAllPlayerPrefs) {
			CPlayerPrefs.DeleteAll();
			CPlayerPrefs.Save();
		}
	}

}
