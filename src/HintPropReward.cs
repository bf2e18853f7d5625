using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily spinner's hint discount prize: it saves the discount that Hint and PictionaryHintDialog
/// apply while it runs.
/// </summary>
public class HintPropReward : MonoBehaviour
{
    public Text rewardText;

    public void SetReward(ActivityRewardHintPropDiscount reward)
    {
        CUtils.SetActionTime("LastPropDiscountTime", CUtils.GetCurrentTime());
        CPlayerPrefs.SetInt("LastPropDiscountTime", reward.lightPropDuration);
        CPlayerPrefs.SetInt("LastPropDiscount", reward.lightPropDiscount);

        rewardText.text = string.Format("Hint -{0}% for {1} hour{2}", reward.lightPropDiscount, reward.lightPropDuration, reward.lightPropDuration == 1 ? string.Empty : "s");
        rewardText.gameObject.SetActive(true);
    }
}
