/*
 * Rates how many letters one clear removes and turns that rating into points, in two steps:
 * GetAnswerType maps a count to a WordAnswerStatus tier, and GetIntegralByType maps a tier to an
 * integral value. The two calls are meant to be chained, count first, then tier. Neither keeps any
 * state. For example, a clear of 4 letters rates Excellent, which scores 3.
 */
using Bravivio;
using UnityEngine;

public class AnswerFindTypeUtil
{
    /// <summary>
    /// Default is 0 and Good is 1, and the rest count up implicitly to 6, so each tier above
    /// Default has a value of its erase count minus one (Great is 2 and needs 3 letters).
    /// </summary>
    public enum WordAnswerStatus
    {
        Default = 0,
        Good = 1,
        Great,
        Excellent,
        Amazing,
        Unbelievable,
        Outstanding
    }

    public enum WordAnswerOtherStatus{
        PictionaryFind=1,
    }
    /// <summary>
    /// 通过消除type类型到几个字母，来判定属于什么样的单词结算类型
    /// </summary>
    public const int ERASE_WORD_COUNT_GOOD = 2; //good类型
    public const int ERASE_WORD_COUNT_GREAT = 3; //great类型
    public const int ERASE_WORD_COUNT_EXCELLENT = 4; //excellent类型
    public const int ERASE_WORD_COUNT_AMAZING = 5; //amazing类型
    public const int ERASE_WORD_COUNT_UNBELIEVABLE = 6; //unbelievalbe类型
    public const int ERASE_WORD_COUNT_OUTSTANDING = 7; //outstanding类型


    /// <summary>
    /// 返回结算消除单词的结果
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public static WordAnswerStatus GetAnswerType(int count)
    {
        // Counts of 0 or 1, and any negative count, stop here as Default and never reach the
        // switch.
        if (count < ERASE_WORD_COUNT_GOOD)
        {
            return WordAnswerStatus.Default;
        }
        switch (count)
        {
            case ERASE_WORD_COUNT_GOOD:
                return WordAnswerStatus.Good;//good
            case ERASE_WORD_COUNT_GREAT:
                return WordAnswerStatus.Great;//great
            case ERASE_WORD_COUNT_EXCELLENT:
                return WordAnswerStatus.Excellent;//excellent
            case ERASE_WORD_COUNT_AMAZING:
                return WordAnswerStatus.Amazing;//amazing
            case ERASE_WORD_COUNT_UNBELIEVABLE:
                return WordAnswerStatus.Unbelievable;//unbelievabel
            case ERASE_WORD_COUNT_OUTSTANDING:
                return WordAnswerStatus.Outstanding;//outstanding
        }
        // Counts above 7, such as 9, match no case and still rate Outstanding, so the top tier has
        // no upper limit.
        return WordAnswerStatus.Outstanding;
    }

    /// <summary>
    /// The NORMAL and GOOD values are both 1, so Default and Good score the same. From Great
    /// upward, each tier scores one less than the letters it needs, e.g. Outstanding needs 7 and
    /// scores 6.
    /// </summary>
    public const int ERASE_WORD_COUNT_NORMAL_INTEGRAL = 1;     //0个及以上为消除普通单词
    public const int ERASE_WORD_COUNT_GOOD_INTEGRAL = 1; //good类型
    public const int ERASE_WORD_COUNT_GREAT_INTEGRAL = 2; //great类型
    public const int ERASE_WORD_COUNT_EXCELLENT_INTEGRAL = 3; //excellent类型
    public const int ERASE_WORD_COUNT_AMAZING_INTEGRAL = 4; //amazing类型
    public const int ERASE_WORD_COUNT_UNBELIEVABLE_INTEGRAL = 5; //unbelievalbe类型
    public const int ERASE_WORD_COUNT_OUTSTANDING_INTEGRAL = 6; //outstanding类型
    public static int GetIntegralByType(WordAnswerStatus type)
    {
        // Default is handled before the switch, so a plain clear still earns 1 point and not 0.
        if (type == WordAnswerStatus.Default)
        {
            return ERASE_WORD_COUNT_NORMAL_INTEGRAL;
        }

        switch (type)
        {
            case WordAnswerStatus.Good://good
                return ERASE_WORD_COUNT_GOOD_INTEGRAL;
            case WordAnswerStatus.Great://great
                return ERASE_WORD_COUNT_GREAT_INTEGRAL;
            case WordAnswerStatus.Excellent://excellent
                return ERASE_WORD_COUNT_EXCELLENT_INTEGRAL;
            case WordAnswerStatus.Amazing://amazing
                return ERASE_WORD_COUNT_AMAZING_INTEGRAL;
            case WordAnswerStatus.Unbelievable://unbelievabel
                return ERASE_WORD_COUNT_UNBELIEVABLE_INTEGRAL;
            case WordAnswerStatus.Outstanding://outstanding
                return ERASE_WORD_COUNT_OUTSTANDING_INTEGRAL;
        }
        // Reached only by a value outside the declared members, such as a cast from an int, and
        // such a value scores like Outstanding.
        return ERASE_WORD_COUNT_OUTSTANDING_INTEGRAL;
    }

}
