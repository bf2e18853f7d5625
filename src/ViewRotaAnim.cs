/*
 * Turns the object to maxRotate degrees on Y over 0.25 s, then back to zero over another 0.25 s.
 */
using DG.Tweening;
using UnityEngine;

public class ViewRotaAnim : MonoBehaviour
{
    public void DoAnim(float maxRotate)
    {
            gameObject.transform.DORotate (new Vector3 (0, maxRotate, 0) ,0.25f, RotateMode.Fast).OnComplete (() =>
            {
                gameObject.transform.DORotate (new Vector3 (0, 0, 0), 0.25f, RotateMode.Fast);
            });

    }
}
