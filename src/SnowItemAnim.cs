/*
 * Animates one snowflake: it picks a random sprite and random start and end points between two
 * marker images. It then loops a fade to transparent, a linear move and a rotation with iTween.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SnowItemAnim : MonoBehaviour
{
	public Sprite[] mSnowList;

	public UnityEngine.UI.Image mSelf;
	private float mStratLinePosY;
	private float mEndLinePosY;

	private Vector3 startPosition;
	private Vector3 endPosition;
	public UnityEngine.UI.Image StartLineImage;
	public UnityEngine.UI.Image EndLineImage;
	private int  animTime;

	public void StartSnow(float height)
	{
		InitData ();
		DoAnim ();
	}

	private void AnimationUpdate(bool f)
	{

	}
	private void AnimationStart(float f)
	{

	}

	private void AnimationEnd(string f)
	{

	}

	private void DoAnim()
	{
		Hashtable argsColor = new Hashtable ();
			
			
			argsColor.Add ("color", new Color (1, 1, 1, 0));
			// The fade and the move share animTime, so each loop reaches transparency as it
			// reaches the end point.
			argsColor.Add ("time", animTime );
			argsColor.Add ("loopType", iTween.LoopType.loop );
		iTween.ColorTo (gameObject, argsColor);

		Hashtable argsMove = new Hashtable ();
		argsMove.Add ("easeType", iTween.EaseType.linear);
		argsMove.Add ("time", animTime);
		argsMove.Add ("movetopath", false);
		argsMove.Add ("axis","x");
		argsMove.Add ("islocal", true);
		argsMove.Add ("loopType", iTween.LoopType.loop);
		argsMove.Add ("position", endPosition);
		iTween.MoveTo (gameObject, argsMove);

		Hashtable argsRotate = new Hashtable ();
		argsRotate.Add ("rotation", new Vector3 (0, 0, -180));
		// The rotation has its own 3-second period, independent of animTime.
		argsRotate.Add ("time", 3f);
		argsRotate.Add ("loopType", "loop");
		iTween.RotateTo (gameObject, argsRotate);

	}

	private void InitData()
	{
		mStratLinePosY = StartLineImage.transform.localPosition.y;
		mEndLinePosY = EndLineImage.transform.localPosition.y;
		// Random.Range on ints excludes the upper bound, so indexes 0 to 2 are picked and
		// mSnowList needs at least three sprites.
		mSelf.sprite = mSnowList [Random.Range (0, 3)];
		// 3个雪花底图
		int sWidth = Screen.width;

		// On a 1080-pixel screen, x falls in -540..539 and the end x in -500..499, 40 pixels
		// inside each edge.
		int x = Random.Range (-sWidth/2, sWidth/2);
		startPosition = new Vector3 (x, mStratLinePosY + Random.Range(10, 60), 0);

		float xl = Random.Range (-sWidth / 2 + 40, sWidth/2 - 40);
		endPosition = new Vector3 (xl, mEndLinePosY , 0);

		// Whole seconds from 20 to 39.
		animTime = Random.Range (20, 40);

		mSelf.transform.localPosition = startPosition;
	
	}
}
