/*
 * Debug panel kept as a single instance across scene loads, whose handlers wipe saved data, change
 * the coin balance, move unlock progress, send forced spin angles through EventCenter and store a
 * forced challenge result. Awake keeps the first instance and destroys later copies, and Start
 * hides the panel and its open button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using EventCenters;
using Bravivio;

public class TestUtils : MonoBehaviour
{
    public Button test_btn;

    public GameObject TestPanel;

    public static TestUtils Instance { get; private set; }

    /// <summary>
    /// 是否修复转盘
    /// </summary>
    public bool IsControlSpin { get; private set; }

    /// <summary>
    /// 是否修改关卡
    /// </summary>
    public bool IsControlChallengeLevel { get; private set; }

    /// <summary>
    /// 修改后关卡的具体数值
    /// </summary>
    public int ControlChallengeResult { get; private set; }

    /// <summary>
    /// 清除数据
    /// </summary>
    public Button cleanDataBtn;
    /// <summary>
    /// 清除Coins
    /// </summary>
    public Button cleanCoinsBtn;
    /// <summary>
    /// 添加Coins
    /// </summary>
    public InputField addCoinText;
    public Button addCoinBtn;
    /// <summary>
    /// 解锁全部关卡
    /// </summary>
    public Button unLockedAllLevelBtn;
    /// <summary>
    /// 解锁关卡的输入
    /// </summary>
    public InputField unLockedLevelText;
    // 解锁关卡
    public Button unLockedLevelBtn;

    /// <summary>
    /// 修复转盘
    /// </summary>
    public Toggle controlSpin;
    public InputField dailySpinText;
    public Button dailySpinBtn;
    public InputField luckySpinText;
    public Button luckySpinBtn;

    /// <summary>
    /// 自定义关卡结果
    /// </summary>
    public Toggle controlChallengeLevel;

    public InputField challengeLevelText;
    public Button challengeLevelBtn;

    public Button closeBtn;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A later copy, such as one from reloading the scene that holds the panel, is
            // destroyed so Instance keeps pointing at the first.
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        TestPanel.SetActive(false);
        test_btn.gameObject.SetActive(false);
    }

    private void CleanData()
    {
        // Deletes every key in Unity's PlayerPrefs and writes the change to disk at once.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    private void CleanCoins()
    {
        // Rijndael is switched on before the balance is read, as in AddCoins and UnLockedAllLevel;
        // debiting the whole current balance brings it to zero.
        CPlayerPrefs.useRijndael(true);

        CurrencyController.DebitBalance(CurrencyController.GetBalance());
    }

    private void AddCoins()
    {
        CPlayerPrefs.useRijndael(true);
        int coins = 1000;
        // TryParse sets coins to 0 on failure, so the conditional puts back 1000 for an empty or
        // non-numeric field; a parsed negative number is credited as is.
        coins = int.TryParse(addCoinText.text, out coins) ? coins : 1000;
        CurrencyController.CreditBalance(coins, true);
    }

    private void UnLockedAllLevel()
    {
        CPlayerPrefs.useRijndael(true);
        // World 2 is above 1, so Utils treats progress as the last level and GetHighestLevel
        // returns 180.
        Prefs.unlockedWorld = 2;
        Prefs.unlockedSubWorld = 0;
        Prefs.unlockedLevel = 0;
    }

    private void UnLockedLevel()
    {
        UnlockInputLevel(unLockedLevelText.text);
    }

    private void ControlDailySpinResult()
    {
        if (IsControlSpin)
        {
            var resultangle = 0f;
            // An empty or non-numeric field sends no event, and nothing is sent while IsControlSpin
            // is off.
            if (int.TryParse(dailySpinText.text, out int index))
            {
                // Input 3 gives 3 * 45 - 20 = 115 degrees.
                resultangle = index * 45 - 20;
                EventCenter.DispatchEvent(new ZEvent("controlldailyspin", resultangle));
            }
        }
    }

    private void ControlLuckySpinResult()
    {
        if (IsControlSpin)
        {
            var resultangle = 0f;
            if (int.TryParse(luckySpinText.text, out int index))
            {
                // Input 1 gives 0 degrees and input 4 gives 180, in 60-degree steps.
                resultangle = (index - 1) * 60f;
                EventCenter.DispatchEvent(new ZEvent("controllluckyspin", resultangle));
            }
        }
    }

    /// <summary>
    /// Reads world from character 0, subWorld from character 2 and the level from character 4 on;
    /// characters 1 and 3 are not checked. "1-2-10" sets world 1, subWorld 2, level 10, while
    /// "1-2-" fails the level check. On success both the current position and the unlock progress
    /// are set.
    /// </summary>
    private void UnlockInputLevel(string inputStr)
    {
        Debug.Log("大人，您输入的要解锁关卡是：" + inputStr);
        int world = 0;
        if (inputStr.Length > 0 && int.TryParse(inputStr.Substring(0, 1), out world))
        {
            int subWorld = 0;
            if (inputStr.Length > 2 && int.TryParse(inputStr.Substring(2, 1), out subWorld))
            {
                int level = 0;
                if (inputStr.Length > 4 && int.TryParse(inputStr.Substring(4, inputStr.Length - 4), out level))
                {
                    Debug.Log("大人，要解锁关卡是：world=" + world + "  subWorld=" + subWorld + "  level=" + level);
                    GameState.currentWorld = world;
                    GameState.currentSubWorld = subWorld;
                    GameState.currentLevel = level;
                    Prefs.unlockedWorld = GameState.currentWorld;
                    Prefs.unlockedSubWorld = GameState.currentSubWorld;
                    Prefs.unlockedLevel = GameState.currentLevel;
                }
                else
                {
                    Debug.Log("大人，您输入的要解锁关卡是：" + inputStr + "   level not right");
                }
            }
            else
            {
                Debug.Log("大人，您输入的要解锁关卡是：" + inputStr + "   subworld not right");
            }
        }
        else
        {
            Debug.Log("大人，您输入的要解锁关卡是：" + inputStr + "   world not right");
        }
    }

    private void ControlChallengeLevelResult()
    {
        if (IsControlChallengeLevel)
        {
            if (int.TryParse(challengeLevelText.text, out int result))
            {
                // Kept only while the toggle is on and the field holds a number; otherwise the last
                // value stays.
                ControlChallengeResult = result;
            }
        }
    }

    private void Close()
    {
        TestPanel.SetActive(false);
    }
}
