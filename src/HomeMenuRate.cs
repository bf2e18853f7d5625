/*
 * Home-menu button whose click only calls CUtils.RateGame(true), without the base click behavior.
 */
using UnityEngine;

public class HomeMenuRate : MyButton
{
	public override void OnButtonClick ()
	{
        CUtils.RateGame (true);
	}
}
