/*
 * Drives a horizontal progress bar and its "current/target" label. Setting current recalculates
 * everything through UpdateUI. In the animated mode the bar starts at the previous step's
 * fraction, and Update widens it until it passes the new fraction; then it writes the final label
 * and fires the completion delegate. The non-animated mode sets the final width at once and hides
 * the fill when it is empty. Awake must run before current is set, since it caches the full width
 * and the fill's RectTransform.
 */
using EventCenters;
using UnityEngine;
using UnityEngine.UI;

public class ExtraProgress : MonoBehaviour
{
		private enum ProgressType
		{
				NeedProgress,
				NonProgress
		}

		public delegate void OnProgressCompleted ();

		public float target;
		public float _current;
		private RectTransform rt;
		public float maxWidth;
		[SerializeField]
		private Text progressText;
		private float progressTarget;
		private float lastProgress;
		[SerializeField]
		private GameObject mChangeProgress;
		private RectTransform mProgressTransform;
		private bool needRefresh;
		public OnProgressCompleted mOnProgressCompleted;
		[SerializeField]
		private ProgressType mProgressType = ProgressType.NeedProgress;

		public float current {
				get {
						return _current;
				}
				set {
						_current = value;
						UpdateUI ();
				}
		}




		private void Awake ()
		{
				rt = GetComponent<RectTransform> ();
				maxWidth = rt.rect.width;
				mProgressTransform = mChangeProgress.GetComponent<RectTransform>();

		}

		private void Update ()
		{

				if (needRefresh) {
						// The fraction grows 0.4 per second, so a step of 1/5 of the bar takes
						// half a second and a full sweep takes 2.5 seconds.
						lastProgress += 0.4f * Time.deltaTime;
						if (lastProgress <= progressTarget) {
								mProgressTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 0, maxWidth * lastProgress);
						} else {
								needRefresh = false;
								progressText.text = _current  + "/" + target;
								if (mOnProgressCompleted != null) {
										mOnProgressCompleted ();
								}
						}
				}
		}





		private void UpdateUI ()
		{
				// A zero target returns early to avoid dividing by zero, leaving the bar and label
				// unchanged.
				if (target == 0)
						return;

				// Example: current 3 and target 5 give a start of 0.4 and a goal of 0.6, so the
				// bar animates from 40% to 60% of maxWidth.
				lastProgress = Mathf.Clamp((current - 1) / target, 0, 1);
				progressTarget = Mathf.Clamp(current / target, 0, 1);
				float value = 0;
				if (mProgressType == ProgressType.NeedProgress) {

						if (progressTarget == 0) {
								needRefresh = false;
								mProgressTransform.sizeDelta = new Vector2 (0, mProgressTransform.rect.height);
						}
						else {
								mProgressTransform.sizeDelta = new Vector2 (maxWidth * lastProgress, mProgressTransform.rect.height);
								needRefresh = true;
						}
						// The label shows one less than current until Update writes the full value
						// after the animation ends.
						value = (_current-1) < 0 ? 0 : (_current-1);
				} else if( mProgressType == ProgressType.NonProgress){
						needRefresh = false;
						if (progressTarget == 0) {
								mChangeProgress.gameObject.SetActive (false);
								mProgressTransform.sizeDelta = new Vector2 (0, mProgressTransform.rect.height);
						}else{
								mChangeProgress.gameObject.SetActive (true);
								mProgressTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 0, maxWidth * progressTarget);
						}
						value = _current < 0 ? 0 : _current;

				}
				progressText.text = value+ "/" + target;
		}

}
