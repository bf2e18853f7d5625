/*
 * Swaps the hint word sprite behind a shrink-and-fade of the small image, then regrows that image
 * to its resting scale and spawns a particle clone under this object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HintSmallImageAnim : MonoBehaviour
{
    [SerializeField] private GameObject mParticleObj;
    [SerializeField] private Image smallImage;
    [SerializeField] private Image smallWordImage;
    private float imageScale;

    private void Awake()
    {
        // The resting scale, read before any shrink, so a call during a running tween restores to it.
        imageScale = smallImage.transform.localScale.x;
    }

    public void SmallHintImageShow(Sprite img)
    {
        if (img != null)
        {
            var sixeTween = DOTween.Sequence();
            var seq = DOTween.Sequence();

            sixeTween.Append(smallImage.rectTransform.DOScale(new Vector3(0.3f, 0.3f, 1f), 0.5f).SetEase(Ease.OutQuart));
            sixeTween.Insert(0, smallImage.DOFade(0f, 0.5f).SetEase(Ease.OutQuart));
            sixeTween.OnComplete(() =>
            {
                // The sprite goes to smallWordImage while the tweens act on smallImage, which at
                // this point is faded out and at 0.3 scale.
                smallWordImage.sprite = img;
                // Regrows to the scale read in Awake rather than 1; for example, a resting scale
                // of 0.8 regrows to (0.8, 0.8, 0.8).
                seq.Append(smallImage.rectTransform.DOScale(Vector3.one * imageScale, 0.5f).SetEase(Ease.OutQuart));
                seq.Insert(0, smallImage.DOFade(1f, 0.5f).SetEase(Ease.OutQuart));
                AddParticle();
            });
        }
        else
        {
            Debug.LogWarning("SmallHintImageShow but img is null!");
        }
    }

    private void AddParticle()
    {
        if (mParticleObj != null)
        {
            //Particle fireworks effect played after the prompt with word
            GameObject particle = Instantiate(mParticleObj);
            particle.transform.SetParent(this.gameObject.transform);
            particle.transform.localScale = new Vector3(1, 1, 1);
            particle.transform.localPosition = new Vector3(1, 1, 1);
            // The prefab needs a ParticleLetterObj, or GetComponent gives null and this call
            // throws.
            particle.GetComponent<ParticleLetterObj>().StartParticle();
        }
    }
}
