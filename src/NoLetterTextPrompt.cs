/*
 * Prompt that slides down by its own height, pauses, and slides back to tell the player there are
 * no words one letter shorter than the level's smallest remaining length. The resting position is
 * captured once in Awake, every animation returns to it, and the object then deactivates itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// 没有其他当前关卡剩余最小字母的单词提示
public class NoLetterTextPrompt : MonoBehaviour
{
    [SerializeField] Text mTextPrompt1;
    [SerializeField] Text mTextPrompt2;

    Vector3 localPosition;

    void Awake()
    {
        localPosition = gameObject.GetComponent<RectTransform>().localPosition;
    }

    public void ShowAndDismiss()
    {
        gameObject.SetActive(true);
        int minLetter = MainController.instance.GetSmallestLetter();

        if (minLetter != -1)
        {
            // Example: if GetSmallestLetter returns 4, both texts use 3, the second reading "No 3
            // letter words".
            mTextPrompt1.text = (minLetter - 1).ToString();
            string str = "No {0} letter words";
            mTextPrompt2.text = string.Format(str, minLetter - 1);
        }
        else
        {
            // With -1 the texts keep their previous content, but the slide still plays.
            Debug.LogWarning("当前关卡获取的答案不对！");
        }

        // Moves down by exactly its own height: 0.5 s out, a 0.5 s hold, then 0.5 s back.
        float height = gameObject.GetComponent<RectTransform>().sizeDelta.y;

        //提示滑入滑出
        gameObject.transform.DOLocalMoveY(localPosition.y - height, 0.5f).SetEase(Ease.OutCubic).OnComplete(
            () =>
            {
                this.gameObject.transform.DOLocalMoveY(localPosition.y, 0.5f).SetEase(Ease.InCubic).SetDelay(0.5f).
                    OnComplete(() => { gameObject.SetActive(false); });
            });
    }
}
