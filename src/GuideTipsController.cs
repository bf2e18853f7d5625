/*
 * Writes tip text into a TextMeshPro label, either from a fixed template or as a given string, and
 * can make the tip background taller.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class GuideTipsController : MonoBehaviour {
    /// <summary>
    /// 提示背景
    /// </summary>
    public Image tipBg;
    public TextMeshProUGUI tipDesc;
    /// <summary>
    /// Rich-text templates; string.Format fills {0} with the word (or {0} and {1} with the two
    /// button names).
    /// </summary>
    private string defaultStr = "Swipe to form the word '<color=#ffe720>{0}</color>' to fill the block.";
    private string PropsString = "If you got stuck, try to tap '<color=#ffe720>{0}</color>' or '<color=#ffe720>{1}</color>' button.";

    public void SetGuideDesc(string str)
    {
        tipDesc.text = string.Format(defaultStr, str);
    }

    public void SetPropsGuideDesc(string s1, string s2)
    {
        tipDesc.text = string.Format(PropsString, s1 , s2);
    }


    public void SetCustomGuideDesc(string str,int heightAdd = 0)
    {
        tipDesc.text = str;
        // Growth adds up: a 200-high background after two calls with 50 is 300 high. Zero leaves
        // the size unchanged.
        if (heightAdd != 0)
        {
            Vector2 bgSize = tipBg.GetComponent<RectTransform>().sizeDelta;
            tipBg.GetComponent<RectTransform>().sizeDelta = new Vector2(bgSize.x, bgSize.y + heightAdd);
        }
    }
}
