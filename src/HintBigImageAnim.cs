using DG.Tweening;
using UnityEngine;

/// <summary>
/// Grows the big picture out of the small icon's place to the middle, and shrinks it back on hide.
/// </summary>
public class HintBigImageAnim : MonoBehaviour
{
    private const float duration = 0.5f;

    private Vector3 startPosition;

    public void SetStartPosition(Vector3 localPos)
    {
        startPosition = localPos;
    }

    public void HintBigImageShow()
    {
        transform.localPosition = startPosition;
        transform.localScale = Vector3.zero;
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOScale(Vector3.one, duration).SetEase(Ease.OutCubic));
        seq.Insert(0, transform.DOLocalMove(Vector3.zero, duration).SetEase(Ease.OutCubic));
    }

    public void HintBigImageHide()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOScale(Vector3.zero, duration).SetEase(Ease.InCubic));
        seq.Insert(0, transform.DOLocalMove(startPosition, duration).SetEase(Ease.InCubic));
    }
}
