/*
 * Fires onActionReached at most once every dayInterval days for each actionName and saves the day
 * it fired; a missing key reads -1, so the first run fires.
 */
using UnityEngine;
using UnityEngine.Events;

public class DayAction : MonoBehaviour {

    public UnityEvent onActionReached;
    public int dayInterval = 1;
    public string actionName = string.Empty;

    private void Start() {
        int currentTimeInDays = (int)CUtils.GetCurrentTimeInDays();
        int lastActionDay = CPlayerPrefs.GetInt("day_action_" + actionName, -1);
        // If the last day was 100 and dayInterval is 3, it fires again on day 103 or later.
        if (currentTimeInDays - lastActionDay >= dayInterval) {
            CPlayerPrefs.SetInt("day_action_" + actionName, currentTimeInDays);
            if (onActionReached != null) {
                onActionReached.Invoke();
            }
        }
    }

}
