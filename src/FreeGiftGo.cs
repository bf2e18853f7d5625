/*
 * A button that shows free-gift progress as "progress/last level" and plays an attention animation
 * once a reward threshold is reached. Awake sets the first state from stored progress. After that,
 * the "freegiftgostate" event switches the animation on or off with a bool payload. Clicking opens
 * the free-gift progress dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using EventCenters;

public class FreeGiftGo : MonoBehaviour {
	private Button btn;
	private Text process;
	private Animation anim;


	void Awake () {
		btn = transform.GetComponent<Button>();
		btn.onClick.AddListener (OnClick);
		process = transform.GetComponentInChildren<Text>();
		anim = transform.GetComponent<Animation>();
		InitRewardState ();
		EventCenter.AddEventListener ("freegiftgostate", ChangeState);
	}

	void InitRewardState()
	{
		// Before the first reward is taken, the animation plays once progress reaches the first
		// reward level; after that it waits for the last reward level.
		if (!Prefs.gotFirstReward) {
			if (Prefs.freeGiftProcess >= Prefs.freeGiftFirstRewardLevel) {
				anim.Play ();
			} else {
				anim.Stop ();
				// Stopping the Animation leaves the scale wherever it halted, so the scale is
				// reset to one.
				transform.localScale = Vector3.one;
			}
		} else {
			if (Prefs.freeGiftProcess <  Prefs.freeGiftLastRewardLevel) {
				anim.Stop ();
				transform.localScale = Vector3.one;
			} else {
				anim.Play ();
			}
		}
	}
	void ChangeState (ZEvent ev)
	{
		bool state = (bool)ev.eventValue;
		if (state) {
			anim.Play ();
		} else {
			anim.Stop ();
			transform.localScale = Vector3.one;
		}
	}

	void OnEnable ()
	{
		process.text = Prefs.freeGiftProcess.ToString()+"/"+Prefs.freeGiftLastRewardLevel.ToString();
	}

	void OnClick ()
	{
		Sound.instance.PlayButton (Sound.Button.Default);
        DialogController.instance.ShowDialog(DialogType.FreeGiftProcess, DialogShow.REPLACE_CURRENT);
	}

	void OnDestroy ()
	{
		EventCenter.RemoveEventListener ("freegiftgostate");
	}
		



}
