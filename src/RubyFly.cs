/*
 * Shrinks the object to zero over 0.15 s, then destroys it at 0.2 s.
 */
using UnityEngine;

public class RubyFly : MonoBehaviour
{
    public void OnMoveComplete()
    {
        iTween.ScaleTo(gameObject, Vector3.zero, 0.15f);
        Destroy(gameObject, 0.2f);
    }
}
