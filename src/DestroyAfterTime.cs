/*
 * Destroys its own GameObject time seconds after Start runs.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour {

    public float time;

	private void Start() {
        Destroy(gameObject, time);
	}

}
