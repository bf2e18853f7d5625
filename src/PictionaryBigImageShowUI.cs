/*
 * Full-screen image viewer that sets GameData's isHasOtherLikeDialogUI while shown. Closing, by
 * button or by Escape, plays a sound and runs the hide animation. Half a second later it advances
 * the guide and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class PictionaryBigImageShowUI : MonoBehaviour
{
	public Image bigImage;
	public Button CloseBtn;

	// Use this for initialization
	void Start ()
	{
		CloseBtn.onClick.AddListener (OnCloseUI);
	}

	public void ShowBigImage(string path)
	{
		QSingleton<GameData>.Instance().isHasOtherLikeDialogUI = true;
		bigImage.sprite = QSingleton<PictionaryManager>.Instance().GetLocalPictionarySprite (path);
	}

	public void ShowBigImage(Sprite bigSprite)
	{
		QSingleton<GameData>.Instance().isHasOtherLikeDialogUI = true;
		bigImage.sprite = bigSprite;
	}
	void Update () 
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (DialogController.instance.IsDialogShowing () || QSingleton<GameData>.Instance ().isInGuide) {
				// 在guide过程中不响应ESC键盘事件
			} else {
				OnCloseUI ();
			}
		}
	}

	void OnCloseUI()
	{
		Sound.instance.PlayButton (Sound.Button.Default);
		QSingleton<GameData>.Instance().isHasOtherLikeDialogUI = false;
		// Needs a HintBigImageAnim on the same object.
		gameObject.GetComponent<HintBigImageAnim> ().HintBigImageHide ();
		StartCoroutine (WaitSecond ());
	}

	IEnumerator WaitSecond()
	{
		// Destruction waits 0.5 s after the hide animation has started.
		yield return new WaitForSeconds (0.5f);
		GuideControler.GuideNext ();
		Destroy (gameObject);
	}
}
