/*
 * Keeps the player's running experience total, and a snapshot of it, in CPlayerPrefs and is
 * reached through the QSingleton instance. AddExperience raises the total, SetLastLevelExperience
 * copies the total to the snapshot key, and CalculateExperience turns a word-answer status and
 * count into an experience amount.
 */
using UnityEngine;

public class ExperienceManager : QSingleton<ExperienceManager>
{
    private const string EXPERIENCE_VALUE_KEY = "experience_value";
    private const string LASTLEVEL_EXPERIENCE_VALUE_KEY = "highestlevel_experience_value";

    private ExperienceManager()
    {

    }
    public override void OnSingletonInit()
    {
    }

    public void AddExperience(int value)
    {

        // The warning does not stop the update, so zero or negative values are still added to the
        // stored total.
        if (value <= 0)
        {
            Debug.LogWarning("警告： 经验值不能小于等于0.当前经验值是：" + value);
        }
        int originExperience = CPlayerPrefs.GetInt(EXPERIENCE_VALUE_KEY, 0);
        int newValue = originExperience + value;

        CPlayerPrefs.SetInt(EXPERIENCE_VALUE_KEY, newValue);
        Debug.LogWarning("警告： AddExperience 当前经验值增加的经验值是：" + value + "    用户总经验值是："+GetExperience());

    }

    public void SetLastLevelExperience()
    {
        CPlayerPrefs.SetInt(LASTLEVEL_EXPERIENCE_VALUE_KEY, GetExperience());
    }

    public int GetLastLevelExperience()
    {
        return CPlayerPrefs.GetInt(LASTLEVEL_EXPERIENCE_VALUE_KEY, 0);
    }

    public int GetExperience()
    {
        return CPlayerPrefs.GetInt(EXPERIENCE_VALUE_KEY, 0);
    }

    public int CalculateExperience(AnswerFindTypeUtil.WordAnswerStatus type,int correctWordCount)
    {
        if (correctWordCount ==0)
        {
            Debug.Log("same thing is wrong, do not calculate experience ");
        }
        if (type== AnswerFindTypeUtil.WordAnswerStatus.Outstanding)
        {
            // Outstanding awards one less than the correct word count, e.g. 5 words give 4; other
            // statuses use the lookup in AnswerFindTypeUtil.
            return (correctWordCount -1);
        }
        return AnswerFindTypeUtil.GetIntegralByType(type);
    }
}
