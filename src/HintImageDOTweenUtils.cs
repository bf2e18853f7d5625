/*
 * Animates hint images with DOTween: the small image is swapped behind a shrink-and-fade, and the
 * big image pops out and back. Start hooks the big image's Button to HintBigImageShow and records
 * the image's local position, which HintBigImageHide tweens back to, so Start must run before
 * Hide. Each swap of the small image also spawns a particle clone under this object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HintImageDOTweenUtils : MonoBehaviour
{
    public GameObject mParticleObj;
    public Image smallImage;
    public Image BigImage;

    private Vector3 position;
    // Use this for initialization
    void Start()
    {
        BigImage.GetComponent<Button>().onClick.AddListener(HintBigImageShow);
        position = BigImage.rectTransform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SmallHintImageShow(Sprite img)
    {
        if(img != null)
        {
            var sixeTween = DOTween.Sequence();
            // seq is created now but stays empty until the shrink finishes, so the grow-back
            // starts only after it.
            var seq = DOTween.Sequence();
            
            sixeTween.Append(smallImage.rectTransform.DOScale(new Vector3(0.3f, 0.3f, 1f), 0.5f).SetEase(Ease.OutQuart));
            sixeTween.Insert(0, smallImage.DOFade(0f, 0.5f).SetEase(Ease.OutQuart));
            sixeTween.OnComplete(()=>
            {
                // The sprite changes while the image is fully faded and at 0.3 scale, so the swap
                // is not seen.
                smallImage.sprite = img;
                seq.Append(smallImage.rectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetEase(Ease.OutQuart));
                seq.Insert(0, smallImage.DOFade(1f, 0.5f).SetEase(Ease.OutQuart));
                AddParticle();
                
            });
        }else
        {
            Debug.LogWarning("SmallHintImageShow but img is null!");
        }
    }

    private void AddParticle()
    {
        if(mParticleObj != null)
        {
            //Particle fireworks effect played after the prompt with word
            GameObject particle = Instantiate(mParticleObj);
            particle.transform.SetParent(this.gameObject.transform);
            particle.transform.localScale = new Vector3(1, 1, 1);
            particle.transform.localPosition = new Vector3(1, 1, 1);
            // The prefab needs a ParticleLetterObj component; otherwise GetComponent returns null
            // and this call throws.
            particle.GetComponent<ParticleLetterObj>().StartParticle();
        }
    }

    public void HintBigImageShow()
    {
        // A zero-duration fade sets alpha to 0 at once, so the 0.5 s fade-in below starts from
        // invisible.
        BigImage.DOFade(0f, 0f);

        Vector3 changePosition = Vector3.zero;
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
             // Takes the world point under the screen centre and flattens it to y = 0; with no
             // collider hit the image moves to the world origin.
             changePosition = new Vector3(hit.point.x, 0 ,hit.point.z);
        }

        var seq = DOTween.Sequence();
        seq.Append(BigImage.rectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetEase(Ease.InCubic));
        seq.Insert(0, BigImage.DOFade(1f, 0.5f).SetEase(Ease.InCubic));
        seq.Insert(0, BigImage.rectTransform.DOMove(changePosition,0.5f).SetEase(Ease.InCubic));
    }

    public void HintBigImageHide()
    {
        var seq = DOTween.Sequence();
        seq.Append(BigImage.rectTransform.DOScale(new Vector3(0.1f, 0.1f, 1f), 0.5f).SetEase(Ease.InCubic));
        seq.Insert(0, BigImage.DOFade(0f, 0.5f).SetEase(Ease.InCubic));
        // Returns to the local position recorded in Start while shrinking to 0.1 and fading out
        // over the same 0.5 s.
        seq.Insert(0, BigImage.rectTransform.DOLocalMove(position,0.5f).SetEase(Ease.InCubic));
    }
}
