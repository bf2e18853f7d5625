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
        ResetGreyBgSize();
    }

    /// <summary>
    /// 更新经验值
    /// </summary>
    void UpdateExperience()
    {
        mExperNumer = ExperienceManager.Instance().GetExperience().ToString();
        experienceNumer.text = mExperNumer;
        ResetGreyBgSize();
    }

    /// <summary>
    /// 重置背景长度
    /// </summary>
    void ResetGreyBgSize()
    {
        // The background is never resized.
    }

}
