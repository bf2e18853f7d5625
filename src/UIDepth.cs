/*
 * Sets a sorting order at Start: on this object's Canvas, adding one if it is missing, or on every
 * child Renderer when isUI is false.
 */
using UnityEngine;
public class UIDepth : MonoBehaviour
{
	public int order;
	public bool isUI = true;

	void Start ()
	{
		if (isUI) {
			Canvas canvas = this.GetComponent<Canvas> ();
			if (canvas == null) {
				canvas = this.gameObject.AddComponent<Canvas> ();
			}
			canvas.overrideSorting = true;
			canvas.sortingOrder = order;
		} else {
			Renderer[] renderers = GetComponentsInChildren<Renderer> ();
			for (int i = 0; i < renderers.Length; i++) {
				renderers [i].sortingOrder = order;
			}
		}
	}
}
