/*
 * Plays the spin sound when a 2D collision starts with an object whose name differs from the last
 * one hit.
 */
using UnityEngine;

public class PointerCollider : MonoBehaviour
{
    private string mLastCollisionName;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (string.Equals(mLastCollisionName, collision.gameObject.name))
            return;

        mLastCollisionName = collision.gameObject.name;
        Sound.instance.Play(Sound.Others.SpinRotate, 1.0f);
    }
}
