/*
 * A decorative UI piece: on Start its two wing images fade in while the object slides down by
 * moveY over one second. When that slide ends, its legacy Animation plays on a loop. Destroy stops
 * the animation before removing the object, and GetReward credits the balance.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class Butterfly : MonoBehaviour
{
    [SerializeField]
    private GameObject mLeftObject;
    [SerializeField]
    private GameObject mRightObject;
    [SerializeField]
    private Animation mAnim;
    public float moveY=30;
    void Start()
    {
        ShowAnimate();
    }

    private void ShowAnimate()
    {
        float curY = gameObject.transform.localPosition.y;
        Debug.Log("Butterfly y="+curY);
        mLeftObject.GetComponent<Image>().DOFade(1, 1f);
        mRightObject.GetComponent<Image>().DOFade(1, 1f);
        // Targets the current local y minus moveY, so y=100 with moveY=30 ends at 70. The looping
        // idle animation starts only from OnComplete, after this one-second ease.
        base.transform.DOLocalMoveY(curY-moveY, 1f).SetEase(Ease.OutCubic).OnComplete(DoStayAnimation);

       
    }

    void DoStayAnimation()
    {
        if(mAnim!=null && mAnim.isPlaying)
        {
            mAnim.Stop();
        }
        mAnim.wrapMode= WrapMode.Loop;
        mAnim.Play();
    }

    void Update()
    {

    }

    public void Show()
    {
    }

    public void Destroy()
    {
        // Stops a playing clip before the GameObject is destroyed.
        if (mAnim != null && mAnim.isPlaying)
        {
            mAnim.Stop();
        }
        Destroy(gameObject);
    }

    public void GetReward ()
    {
        // Credits a fixed 5, the same amount Coin.GetReward uses.
        CurrencyController.CreditBalance(5, true);
    }
}
