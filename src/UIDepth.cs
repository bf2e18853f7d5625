using UnityEngine;
/// <summary>
/// Sets the draw order once in Start; later changes to order take effect only through
/// UIDepthHelper.
/// </summary>
public class UIDepth : MonoBehaviour
{
	public int order;
	public bool isUI = true;

	void Start ()
	{
		if (isUI) {
			Canvas sprite = this.GetComponent<Canvas> ();
			if (sprite == null) {
				// A Canvas is added when none exists, because sortingOrder applies only to a
				// Canvas whose overrideSorting is on.
				sprite = this.gameObject.AddComponent<Canvas> ();
			}
			sprite.overrideSorting = true;
			sprite.sortingOrder = order;
		} else {
			// Non-UI mode sets every Renderer under this object, including inactive ones' children
			// found at Start, to the same order.
			Renderer[] sprites = GetComponentsInChildren<Renderer> ();
			for (int i = 0; i < sprites.Length; i++) {
				sprites [i].sortingOrder = order;
			}
		}
	}
}
