/*
 * A hint button for the word puzzle. It flashes every six seconds unless a word was just found or
 * a guide is running. Its price drops by a stored percentage while a timed discount lasts.
 * InitHint reads the discount's start, length in hours and percentage. If the discount is still
 * running, a coroutine shows the remaining time every second and restores the full price when the
 * time is up.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Hint : MonoBehaviour {
    float intervalTime;
    bool isFindWord;
    [SerializeField]
    private Image HintImage;
    [SerializeField]
    private Sprite mHightSprite;
    [SerializeField]
    private Sprite mNormalSprite;
    [SerializeField]
    private Text countDown;
    [SerializeField]
    private Text hintPrice;
    [SerializeField]
    private GameObject viewAnimObj;
    DateTime discountEndTime;
    int discount;
    int hintPriceNum;

    // Use this for initialization
    void Start () {
        WordRegion.instance.RegisterAnswerFindedCallback(ChangeAnswerFindedStatus);
        HintImage.sprite = mNormalSprite;
        InitHint();
        InvokeRepeating("ShowHintAnim", 6f, 6f);
    }

    void ChangeAnswerFindedStatus(bool success)
    {
        if (success)
        {
            // A found word makes the next flash tick skip; ShowHintAnim then clears the flag, so
            // flashing resumes on the tick after that.
            isFindWord = true;
        }
        else
        {
            isFindWord = false;
        }
    }

    void InitHint()
    {
        // The start time comes from CUtils.GetActionTime and the length in hours from
        // CPlayerPrefs, both read under the same key.
        DateTime startTime = CUtils.GetDateTime(CUtils.GetActionTime("LastPropDiscountTime"));
        int discountHours = CPlayerPrefs.GetInt("LastPropDiscountTime");
        discountEndTime = startTime + new TimeSpan(discountHours, 0, 0);
        discount = CPlayerPrefs.GetInt("LastPropDiscount");
        if (!ChangeHintPrice())
        {
            StartCoroutine(CountDownCheck());
        }
    }

    /// <summary>
    /// hint  每隔6秒闪光一次
    /// </summary>
    void ShowHintAnim()
    {
        if (!isFindWord && !GameData.Instance().isInGuide)
        {
            HintImage.sprite = mHightSprite;
            // The punch-scale calls OnCompletedAnima on this object when it ends; that method
            // fades the image out, switches back to the normal sprite and fades it in again.
            ITweenUtils.Instance.DoPunchScale(HintImage.gameObject, new Vector3(0.3f, 0.3f, 1), 1, iTween.EaseType.easeOutElastic, gameObject, "OnCompletedAnima");
        }
        else
        {
            isFindWord = false;
        }
    }
	
    IEnumerator CountDownCheck()
    {
        TimeSpan CDTimeSpan = discountEndTime - DateTime.Now;
        while (CDTimeSpan > new TimeSpan(0, 0, 1))
        {
            countDown.text = string.Format(
                "{0}:{1}:{2}",
                CDTimeSpan.Hours.ToString().PadLeft(2, '0'),
                CDTimeSpan.Minutes.ToString().PadLeft(2, '0'),
                CDTimeSpan.Seconds.ToString().PadLeft(2, '0')
            );
            yield return new WaitForSeconds(1f);
            CDTimeSpan = discountEndTime - DateTime.Now;
        }
        ChangeHintPrice();
    }

    void SetHintPrice(int hintPriceDiscount = 0)
    {
        int useHintNum = WordRegion.instance != null ? WordRegion.instance.UseHintNum : 0;
        // The base price rises with the hints already used: none uses the first cost, one uses the
        // second, and two or more use the third.
        int oldHintPrice = useHintNum <= 0 ? Const.HINT_COST_FIRST : useHintNum <= 1 ? Const.HINT_COST_SECOND : Const.HINT_COST_THIRD;
        // Integer division truncates: with a discount of 30 and a base of 25, the price is
        // 70*25/100 = 17.
        hintPriceNum = (100 - hintPriceDiscount) * oldHintPrice / 100;
        // The rotate and pulse animation plays only when the displayed price actually changes.
        if (!hintPrice.text.Equals(hintPriceNum.ToString()))
        {
            viewAnimObj.GetComponent<ViewRotaAnim>().DoAnim(90f);
            hintPrice.transform.DOScale(1.2f, 0.35f).OnComplete(() =>
                {
                    hintPrice.transform.DOScale(1f, 0.15f);
                });
        }
        hintPrice.text = hintPriceNum.ToString();
    }

    public bool ChangeHintPrice()
    {
        TimeSpan CDTimeSpan = discountEndTime - DateTime.Now;
        // Returns true once the discount has ended and the full price is set, and false while it
        // still runs; InitHint starts the countdown only on false.
        if (CDTimeSpan > new TimeSpan(0, 0, 1))
        {
            countDown.gameObject.SetActive(true);
            SetHintPrice(discount);
            return false;
        }
        else
        {
            countDown.gameObject.SetActive(false);
            SetHintPrice(0);
            return true;
        }
    }

    public int GetHintPrice()
    {
        return hintPriceNum;
    }

    void OnCompletedAnima()
    {
        HintImage.DOFade(0, 0.5f).OnComplete(() =>
        {
            HintImage.sprite = mNormalSprite;
            HintImage.DOFade(1, 0.5f);
        });
    }

    public void ResetShakingStatus()
    {
        intervalTime = 0;
    }

    void OnDestroy()
    {
        WordRegion.instance.RemoveAnswerFindedCallback(ChangeAnswerFindedStatus);
        // Stops the repeating flash so it no longer fires after this object is destroyed.
        CancelInvoke();
    }
}
