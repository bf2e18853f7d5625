/*
 * Holds prefabs shared across the scene behind a static instance that Awake sets; LineWord clones
 * its coin and butterfly from here.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonoUtils : MonoBehaviour
{
    public static MonoUtils instance;

    public LineWord lineWord;
    public Text mLetterText;
    public DoubleCoinReward doubleCoinReward;
    public Coin coin;
    public Butterfly butterfly;

    private void Awake()
    {
        instance = this;
    }

    public void ShowDoubleCoinsReward(int coins, DoubleCoinReward.DoubleTypeSource src, int multiple = 1, DoubleCoinReward.OnClosed onClosed = null)
    {
        // Each call makes a fresh popup from the prefab, and onClosed is set before Show runs.
        DoubleCoinReward reward = Instantiate(doubleCoinReward);
        reward.gameObject.SetActive(true);
        reward.mOnClosed = onClosed;
        reward.Show(coins, src, multiple);
    }

    public void ShowFirstLevelReward()
    {
        DialogController.instance.ShowDialog(DialogType.FirstLevelReward, DialogShow.REPLACE_CURRENT);
    }
}
