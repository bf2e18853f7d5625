/*
 * Drives the home screen on start. On the first entry it marks the shared loading state, then
 * either jumps straight into the game scene at the last unlocked level or shows the home view, an
 * interstitial and popups. On later entries it only refreshes the snow, the level label and the
 * daily spinner. The branch depends on isFromIconLoading in GameData's loading object, which this
 * class sets to 2 after the first pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Bravivio
{
	public class LoadingBarController : MonoBehaviour
	{
		public UnityEngine.UI.Text highestLevel;
		public GameObject mButtons;
		public GameObject mTopView;
		public GameObject mPlayBtn;
		public GameObject mLoadingProgress;
		public Animation m_Anim;
		public SnowDownAnimController mSnowController;

		private string placeId = "1";
		private void Start ()
		{
			EnterGame ();   
		}

		private void EnterGame()
		{
			if (QSingleton<GameData>.Instance().mLoadingDataObj.isFromIconLoading == 2) {
				DoStartWork ();
			} else {
				// Setting 2 here makes every later Start of this scene take the DoStartWork
				// branch.
				QSingleton<GameData>.Instance().mLoadingDataObj.isFromIconLoading = 2;
				QSingleton<GameData>.Instance().mLoadingDataObj.isLoadingAnimEnd = true;

				GaAnalyticsV4.SendGaSceneName ("Home");

				if (CUtils.isFirstLevelNotLock ())
				{
					mTopView.SetActive (false);
					mButtons.SetActive (false);
					mPlayBtn.SetActive (false);
					mLoadingProgress.SetActive (true);

					// Copies the unlocked position into GameState so the game scene opens at that
					// level.
					GameState.currentWorld = Prefs.unlockedWorld;
					GameState.currentSubWorld = Prefs.unlockedSubWorld;
					GameState.currentLevel = Prefs.unlockedLevel;

					CUtils.LoadScene (Const.SceneIndex.GAME_SCENE, false);
				} else
				{
					ShowLoadFinished ();
				}
			}
		}

		private void DoStartWork()
		{
			mSnowController.DoSnowAnim ();
			highestLevel.text = "Level " + Utils.GetHighestLevel ();
			DailyMissionController.instance.PopupDailySpinner();
		}
			
		private void ShowLoadFinished()
		{
			AdController.Instance.RequestAndShowInterstitial (placeId);
			mSnowController.DoSnowAnim ();
			highestLevel.text = "Level " + Utils.GetHighestLevel ();
			m_Anim.Play ();

			AnalyticsUtils.SendUserData ();
			StartCoroutine (ShowDialog ());
		}

		IEnumerator ShowDialog()
		{
			// Waiting for the end of the frame opens the popups after this frame's UI changes.
			yield return new WaitForEndOfFrame ();
			DailyMissionController.instance.PopupDailySpinner();

			PromoteController.instance.SetPromoteAndCheck (PromoteType.StarterPack, true);
		}
	}
}
