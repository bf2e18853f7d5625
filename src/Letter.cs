/*
 * A letter tile. On start it takes the sprite for the current world and scales up from zero with
 * an overshoot. Unless it came from the progress view, it also spawns a particle effect as its
 * child, named after its letter. ShowMask and DismissMask turn an overlay on and off.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Letter : MonoBehaviour
{
		public Text LetterText;
		public Vector3 LetterTextScale;
		public GameObject mMaskImage;
		public GameObject mParticleObj;
		public bool isFromProgress = false;
		// Use this for initialization
		void Start ()
		{
				int worldIndex = GameState.currentWorld;
				gameObject.GetComponent<Image> ().sprite = Bravivio.Utils.GetLetterSprite (worldIndex);
				DoScaleAnima ();
		}

		void DoScaleAnima ()
		{
				gameObject.GetComponent<RectTransform> ().localScale = new Vector3 (0, 0, 0);
				gameObject.transform.DOScale (new Vector3 (1, 1, 1), 1).SetEase (Ease.OutBack);
				// isFromProgress must be set before Start runs, or the particles are added anyway.
				if (isFromProgress == false) {
						AddParticle ();
				}
		}

		public void ShowMask ()
		{
				mMaskImage.SetActive (true);
		}

		public void DismissMask ()
		{
				mMaskImage.SetActive (false);
		}

		void AddParticle ()
		{
				if (mParticleObj != null) {
						GameObject particel = Instantiate (mParticleObj);
						particel.transform.SetParent (gameObject.transform);
						particel.transform.localScale = new Vector3 (1, 1, 1);
						particel.transform.localPosition = new Vector3 (1, 1, 1);
						particel.name = "LetterText_" + LetterText.text;
						particel.GetComponent<ParticleLetterObj> ().StartParticle ();
				}

		}
}
