/*
 * Small picture-hint cell that shows a word's picture when its parent Cell is purchased, or a
 * placeholder sprite otherwise, and opens a large view when tapped. Sprites come from two sources:
 * a preloaded info list from PictionaryManager.GetPreInfo, or local sprites loaded from the two
 * paths GetImagePath returns. Init and clicks pick the source by whether the highest level is
 * below 6. OnSmallImageStatusChanged tries the preloaded list first and can open the big view
 * after 0.6 seconds. ShowBigUI instantiates the big-image prefab at the small image's position and
 * starts its animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bravivio;
using UnityEngine;
using UnityEngine.UI;

public class PictionaryCell : MonoBehaviour
{
    private string pictionaryWord;
    public Image picSmallImage;

    public Cell parentCell;

    private const float mScale = 0.65f;

    [SerializeField]
    public Sprite defaultNone;

    LocalPictionaryInfo mInfo;

    void Start()
    {
        // Below level 6 the sprites come from the preloaded info in GetPreInfo. From level 6 on
        // they are loaded from the paths GetImagePath returns.
        if (Utils.GetHighestLevel() < 6)
        {
            mInfo = PictionaryManager.Instance().GetPreInfo();
        }
    }

    public void Init(string word, float cellSize)
    {
        // The word stored here is the key for every sprite lookup and GetImagePath call in this
        // class.
        pictionaryWord = word;
        SetImageRect(cellSize);

        if (parentCell.isPurchased)
        {
            if (Utils.GetHighestLevel() < 6)
            {
                mInfo = PictionaryManager.Instance().GetPreInfo();
                // Matching is case-insensitive through ToUpper on both sides. If several entries
                // match, the last one's sprite wins; if none match, the sprite is left unchanged.
                foreach (LocalPictionaryInfo.PictionaryLocalInfo info in mInfo.wordsList)
                {
                    if (info.word.ToUpper().Equals(pictionaryWord.ToUpper()))
                    {
                        picSmallImage.sprite = info.wordSpriteS;
                    }
                }
                Debug.Log("PictionaryCell init，获取小图，小于6关");
            }
            else
            {
                // As used in this class, index 0 of GetImagePath holds the small image path and
                // index 1 the big one.
                var smallPath = PictionaryManager.Instance().GetImagePath(pictionaryWord)[0];
                if (!string.IsNullOrEmpty(smallPath))
                {
                    picSmallImage.sprite = PictionaryManager.Instance().GetLocalPictionarySprite(smallPath);
                }
                else
                {
                    Debug.LogWarning("PictionaryCell init，获取小图失败 smallPath=" + smallPath);
                }
            }
        }
        else
        {
            // Unpurchased cells always show the placeholder, whatever the level.
            picSmallImage.sprite = defaultNone;
        }

        // 游戏中显示图片提示（埋点）
        GaAnalyticsV4.SendGAData(
            "ShowPictureHint",
            "Show" + (parentCell.isPurchased ? "PictureHint_Revealed" : "PictureHint_NotRevealed"),
            AnalyticsUtils.GetCurrentLv());
    }

    //小图实例被点击
    public void OnSmallImageClicked()
    {
        Sound.instance.PlayButton();
        //  记录当前小图关联的单词
        PictionaryManager.Instance().mHintClickedWord = pictionaryWord;

        if (parentCell.isPurchased)
        {
            if (Utils.GetHighestLevel() < 6)
            {
                Debug.Log("TODO  小于6关的情况，小图被点击了，对应的单词是:" + pictionaryWord);
                // Uses mInfo set in Start or Init. Each matching entry opens its own big view,
                // with an empty path so that its sprite is used.
                foreach (LocalPictionaryInfo.PictionaryLocalInfo info in mInfo.wordsList)
                {
                    if (info.word.ToUpper().Equals(pictionaryWord.ToUpper()))
                    {
                        ShowBigUI(string.Empty, info.wordSpriteL);
                    }
                }
            }
            else
            {
                var bigPath = PictionaryManager.Instance().GetImagePath(pictionaryWord)[1];
                Debug.Log("TODO  小图被点击了，对应的单词是:" + pictionaryWord + "  bigPath=" + bigPath);

                // An empty big path opens nothing in this level range.
                if (!string.IsNullOrEmpty(bigPath))
                {
                    ShowBigUI(bigPath);
                }
            }
        }
        else
        {
            // Tapping an unrevealed picture opens the Pictionary dialog instead of any big view.
            DialogController.instance.ShowDialog(DialogType.Pictionary, DialogShow.REPLACE_CURRENT);
        }

        // picture hint的点击效果（埋点）
		GaAnalyticsV4.SendGAData(
            "ClickPictureHint",
            "Click" + (parentCell.isPurchased ? "PictureHint_Revealed" : "PictureHint_NotRevealed"),
            AnalyticsUtils.GetCurrentLv());
    }

    public void OnSmallImageStatusChanged(bool needShowBigUI = false)
    {
        Sprite smallSprite = null;
        Sprite bigSprite = null;

        //小图的更改是填充数据之后的事件 获取的单词对应的图片还是默认图
        //获取数据

        string bigPath = string.Empty;

        // The preloaded list is tried first whatever the highest level is. A match supplies both
        // the small and the big sprite.
        mInfo = PictionaryManager.Instance().GetPreInfo();
        if (mInfo != null && mInfo.wordsList != null && mInfo.wordsList.Count > 0)
        {
            foreach (LocalPictionaryInfo.PictionaryLocalInfo info in mInfo.wordsList)
            {
                if (info.word.ToUpper().Equals(pictionaryWord.ToUpper()))
                {
                    //单词替换 修改小图
                    smallSprite = info.wordSpriteS;
                    bigSprite = info.wordSpriteL;
                }
            }
        }

        // Falls back to path loading only when the preloaded list had no match.
        if (smallSprite == null)
        {
            if (needShowBigUI)
            {
                // This is fetched only when the big view is wanted. When the preloaded list
                // matched, bigSprite is used instead and bigPath stays empty.
                bigPath = PictionaryManager.Instance().GetImagePath(pictionaryWord)[1];
            }

            var smallPath = PictionaryManager.Instance().GetImagePath(pictionaryWord)[0];
            if (!string.IsNullOrEmpty(smallPath))
            {
                smallSprite = PictionaryManager.Instance().GetLocalPictionarySprite(smallPath);
            }
        }

        // When neither source yields a sprite, the small image animation is skipped.
        if (smallSprite != null)
        {
            //获取小图片
            GetComponent<HintSmallImageAnim>().SmallHintImageShow(smallSprite);
        }

        if (needShowBigUI)
        {
            //延迟一段时间之后（0.6秒）显示大图
            StartCoroutine(DelayShowBigUI(bigPath, bigSprite));
        }
    }

    IEnumerator DelayShowBigUI(string bigPath, Sprite bigSprite)
    {
        yield return new WaitForSeconds(0.6f);
        ShowBigUI(bigPath, bigSprite);
    }

    //设置图片的宽高，根据可用宽度得出缩放比
    private void SetImageRect(float cellSize)
    {
        RectTransform rect = gameObject.GetComponent<RectTransform>();
        // A cellSize of 114 gives scale 1. For example, cellSize 57 gives scale 0.5 on all three
        // axes.
        float scale = cellSize / 114.0f;
        rect.localScale = new Vector3(scale, scale, scale);
    }

    //显示大图
    private void ShowBigUI(string bigPath, Sprite bigSprite = null)
    {
        MainController.instance.ShowMask();
        GameObject go = Instantiate(Resources.Load("PictionaryRes/PictionaryBigImage") as GameObject);

        PictionaryBigImageShowUI script = go.GetComponent<PictionaryBigImageShowUI>();

        if (bigSprite != null)
        {
            script.ShowBigImage(bigSprite);
        }
        else
        {
            // With neither a sprite nor a path, the new instance is destroyed and nothing is
            // shown.
            if (string.IsNullOrEmpty(bigPath))
            {
                Destroy(go);
                return;
            }
            script.ShowBigImage(bigPath);
        }

        // Parented to the small image's grandparent, so it shares a coordinate space with the
        // small image's parent, whose localPosition is copied next.
        go.transform.SetParent(picSmallImage.gameObject.transform.parent.parent);

        //隐藏状态 zero 小图的位置
        go.transform.localPosition = picSmallImage.rectTransform.parent.localPosition;
        // Starts at zero scale on the small image's spot, and HintBigImageAnim is given that same
        // start position before HintBigImageShow is called.
        go.transform.localScale = new Vector3(0, 0, 0);

        go.GetComponent<HintBigImageAnim>().SetStartPosition(picSmallImage.rectTransform.parent.localPosition);
        go.GetComponent<HintBigImageAnim>().HintBigImageShow();
    }
}
