/*
 * A menu button that plays the default click sound and opens the game menu dialog in place of the
 * current one.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour
{
		public Button mMenubutton;

		// Use this for initialization
		void Start ()
		{
				mMenubutton.onClick.AddListener (OnMenuClicked);
		}


		private void OnMenuClicked ()
		{
				Sound.instance.PlayButton(Sound.Button.Default);
                DialogController.instance.ShowDialog(DialogType.GameMenu, DialogShow.REPLACE_CURRENT);
		}
	
}
