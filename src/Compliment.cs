/*
 * Plays a pop-up praise graphic: it picks a sprite from a status value, scales it up from zero
 * with a bounce while fading it in, then restarts a particle system beside it. When the scale
 * finishes it runs an optional callback and fades the image out after a short delay. Show and
 * ShowOther run the same animation and differ only in which sprite array they index.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class Compliment : MonoBehaviour
{
	public enum Type
	{
		Good = 0,//good
		Great,//great
		Excellent,//excellent
		Amazing,
		Unbelievable,//unbelievable
		Outstanding,
	}
	public GameObject mImageOfParticle;
	[SerializeField]
	private Image mImage;
	public Sprite[] sprites;
	// 其余单词
	public Sprite[] otherSprites;
	public void Show (AnswerFindTypeUtil.WordAnswerStatus type, Action animEndAct = null)
	{
		// Sprites are indexed one below the status value, so status 1 uses sprites[0]; a status of
		// 0 would give index -1 and throw.
		mImage.sprite = sprites [(int)type - 1];
		mImage.SetNativeSize ();
		mImage.transform.localScale = new Vector3 (0, 0, 1);
		mImage.DOFade (1, 0.2f);
		mImage.transform.DOScale (new Vector3 (1, 1, 1), 0.4f).SetEase(Ease.OutBounce).OnComplete(()=>{
			if (animEndAct != null) {
				animEndAct();
			}
			mImage.DOFade (0f, 0.4f).SetDelay (0.3f);
		});
		SetParticleAnim();
	}


	public void ShowOther (AnswerFindTypeUtil.WordAnswerOtherStatus otherType, Action animEndAct = null)
	{
		mImage.sprite = otherSprites [(int)otherType -1];
		mImage.SetNativeSize ();
		mImage.transform.localScale = new Vector3 (0, 0, 1);
		mImage.DOFade (1, 0.2f);
		mImage.transform.DOScale (new Vector3 (1, 1, 1), 0.4f).SetEase(Ease.OutBounce).OnComplete(()=>{
			if (animEndAct != null) {
				animEndAct();
			}
			mImage.DOFade (0f, 0.4f).SetDelay (0.3f);
		});
		SetParticleAnim();
	}

	private void  SetParticleAnim()
	{
		ParticleSystem system = mImageOfParticle.GetComponent<ParticleSystem>();
		// Stopping before playing restarts the burst from the start, even if an earlier one is
		// still running.
		system.Stop();
		system.Play();
	}

	public Transform GetImageTransform()
	{
		if (mImage != null) {
			return mImage.transform;
		}
		return null;

	}
}
