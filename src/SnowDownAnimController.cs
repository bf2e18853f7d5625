/*
 * Spawns 20 snowflakes from a template image, one every 1.8 seconds, each parented under
 * SnowParentObj and animated by its SnowItemAnim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnowDownAnimController : MonoBehaviour
{
	public GameObject SnowParentObj;
	public UnityEngine.UI.Image mSnowImage;

	void Start ()
	{
	}

	public void DoSnowAnim()
	{
		float height = gameObject.GetComponent<RectTransform>().rect.height;
		for (int i = 0; i < 20; i++)
		{
			StartCoroutine (AddNewSnow (i, height));
		}
	}

	private IEnumerator AddNewSnow(int i, float height )
	{
		// The delay is 1.8 * i seconds, so flake 0 appears at once and flake 19 after 34.2 s.
		yield return new WaitForSeconds (i + i * 0.8f);
		GameObject obj = GameObject.Instantiate (mSnowImage.gameObject);
		obj.name = "snow" + i;
		obj.transform.SetParent(SnowParentObj.transform);
		obj.transform.localScale = new Vector3 (1f, 1f, 1f);
		obj.transform.localPosition = new Vector3 (0, mSnowImage.gameObject.transform.localPosition.y, 0);
		obj.SetActive (true);
		obj.GetComponent<SnowItemAnim> ().StartSnow (mSnowImage.gameObject.transform.localPosition.y);
	}
		
	public void DestorySnow()
	{
		// Destroying the parent also removes every spawned flake, since they are its children.
		GameObject.DestroyObject (SnowParentObj);
	}
}
