/*
 * Each frame, switches the Canvas sort override on or off according to NeedChangeDepth, using the
 * order of the linked UIDepth.
 */
using UnityEngine;
using System.Collections;

public class UIDepthHelper : MonoBehaviour
{
	public UIDepth uiDepth;

	Canvas targetCanvas;

	public bool NeedChangeDepth = false;

	void Update ()
	{
		if (NeedChangeDepth) {
			if (targetCanvas == null) {
				// Enabling uiDepth lets its Start add the Canvas, and InitCanvas fetches the
				// Canvas again after 0.2 s to apply the order.
				uiDepth.enabled = true;
				targetCanvas = uiDepth.gameObject.GetComponent<Canvas> ();
				StartCoroutine (InitCanvas ());
			} else {
				targetCanvas.overrideSorting = true;
				targetCanvas.sortingOrder = uiDepth.order;
			}
		} else if (targetCanvas != null) {
			targetCanvas.overrideSorting = false;
		}
	}

	IEnumerator InitCanvas ()
	{
		yield return new WaitForSeconds (0.2f);
		targetCanvas = uiDepth.gameObject.GetComponent<Canvas> ();
		targetCanvas.overrideSorting = true;
		targetCanvas.sortingOrder = uiDepth.order;
	}

}
