/*
 * Shows its object and destroys it one second later.
 */
using UnityEngine;

public class ParticleLetterObj : MonoBehaviour
{
	public void StartParticle()
	{
		gameObject.SetActive (true);
		GameObject.Destroy (gameObject, 1.0f);
	}
}
