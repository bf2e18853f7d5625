using UnityEngine;
using UnityEngine.UI;

public class ExperienceViewController : MonoBehaviour
{

    public Text experienceNumer;
    public Image experienceGreyBg;
    string mExperNumer;
    // Use this for initialization
    void Start()
    {
        // Read once at start; later changes show only after UpdateExperience runs.
        mExperNumer = ExperienceManager.Instance().GetExperience().ToString();
        experienceNumer.text = mExperNumer;
        RestGreyBgSize();
    }

    /// <summary>
    /// 更新经验值
    /// </summary>
    void UpdateExperience()
    {
        mExperNumer = ExperienceManager.Instance().GetExperience().ToString();
        experienceNumer.text = mExperNumer;
        RestGreyBgSize();
    }

    /// <summary>
    /// 重置背景长度
    /// </summary>
    void RestGreyBgSize()
    {
        // Only the digit count is read here; the background is never resized.
        int length = mExperNumer.Length;
    }

}
