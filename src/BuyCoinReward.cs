/*
 * Writes a coin count into numText and makes that text visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyCoinReward : MonoBehaviour
{
    public Text numText;

    public void SetNum(int coins)
    {
        numText.text = coins.ToString();
        numText.gameObject.SetActive(true);
    }
}
