using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin prize shown in reward dialogs: StartReward credits the coins, plays the short coin
/// animation, then reports its end.
/// </summary>
public class CoinsReward : MonoBehaviour
{
    public delegate void OnAnimCompleted();

    public OnAnimCompleted mOnAnimCompleted;

    public Text coinsText;
    public GameObject coinsBg;
    public Image coinsIcon;

    private const float moveDuration = 0.5f;

    public void SetCoinsCount(int coins)
    {
        coinsText.text = coins.ToString();
    }

    /// <summary>
    /// Display only: the coins of a purchase are credited by Purchaser. With animate the end is
    /// reported after the coin animation, as for StartReward.
    /// </summary>
    public void SetCoinsUI(int coins, float size, Sprite icon, bool animate)
    {
        SetCoinsCount(coins);
        if (icon != null)
        {
            coinsIcon.sprite = icon;
        }
        coinsIcon.rectTransform.sizeDelta = new Vector2(size, size);
        if (animate)
        {
            Animate(null);
        }
    }

    public void StartReward(int coins, int multiple, Action onMoveComplete)
    {
        int total = coins * multiple;
        CurrencyController.CreditBalance(total, true);
        SetCoinsCount(total);
        Animate(onMoveComplete);
    }

    public void HideCoinsBg()
    {
        coinsBg.SetActive(false);
    }

    private void Animate(Action onMoveComplete)
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(Move(onMoveComplete));
        }
        else
        {
            Complete(onMoveComplete);
        }
    }

    private IEnumerator Move(Action onMoveComplete)
    {
        yield return new WaitForSeconds(moveDuration);
        Complete(onMoveComplete);
    }

    private void Complete(Action onMoveComplete)
    {
        if (onMoveComplete != null)
        {
            onMoveComplete();
        }
        if (mOnAnimCompleted != null)
        {
            mOnAnimCompleted();
        }
    }
}
