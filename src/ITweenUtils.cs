/*
 * Wraps two iTween animations behind a lazily created singleton and builds iTween's hashtable
 * arguments. Callbacks are given by method name and sent to the named target objects.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class ITweenUtils
{
	#region 单例对象管理
	private static ITweenUtils mInstance;
	private ITweenUtils ()
	{
	}

	public static ITweenUtils Instance {
		get {
			if (mInstance == null)
				mInstance = new ITweenUtils ();
			return mInstance;
		}
	}
	#endregion
	/// <summary>
	/// 旋转
	/// </summary>
	public void DoRotationShakeAnim (GameObject gameObject, float z, GameObject callBackObject, string completedcallback = null)
	{
		// Punches rotation about z by the given amount in local space over one second. It calls
		// AnimationStart(5f) and, on each update, AnimationUpdate(true) on gameObject, then calls
		// the completion method on callBackObject with "end".
		Hashtable rotationShakeHash = new Hashtable ();
		rotationShakeHash.Add ("z", z);
		rotationShakeHash.Add ("space", Space.Self); //unity要这么写
		rotationShakeHash.Add ("time", 1f);
		rotationShakeHash.Add ("loopType", "none");
		rotationShakeHash.Add ("onstart", "AnimationStart");
		rotationShakeHash.Add ("onstartparams", 5f);
		rotationShakeHash.Add ("onstarttarget", gameObject);
		rotationShakeHash.Add ("oncomplete", completedcallback == null ? string.Empty : completedcallback);   //不要默认写成default这样的东西
		rotationShakeHash.Add ("oncompleteparams", "end");
		rotationShakeHash.Add ("oncompletetarget", callBackObject);

		rotationShakeHash.Add ("onupdate", "AnimationUpdate");
		rotationShakeHash.Add ("onupdatetarget", gameObject);
		rotationShakeHash.Add ("onupdateparams", true);
		iTween.PunchRotation (gameObject, rotationShakeHash);
	}

	public void DoPunchScale (GameObject gameObj,
	                         Vector3 vector3, float time,
	                         iTween.EaseType easetype,
	                         GameObject completedcallbackObject,
	                         string completedcallback = null)
	{
		// Uses ScaleFrom, so the object starts at the given x and y scale and eases back to its
		// current scale; z is left out of the hash.
		Hashtable hash = new Hashtable ();
		hash.Add ("x", vector3.x);
		hash.Add ("y", vector3.y);
		hash.Add ("time", time);
		hash.Add ("easetype", easetype);

		hash.Add ("oncomplete", completedcallback == null ? string.Empty : completedcallback);
		hash.Add ("oncompleteparams", "end");
		hash.Add ("oncompletetarget", completedcallbackObject);


		iTween.ScaleFrom (gameObj, hash);
	}
}
