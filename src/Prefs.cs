/// <summary>
/// The player's progress and flags, kept through CPlayerPrefs.
/// </summary>
public static class Prefs
{
    /// <summary>
    /// unlockedWorld, unlockedSubWorld and unlockedLevel together mark the furthest level reached,
    /// and each defaults to 0.
    /// </summary>
    public static int unlockedWorld
    {
        get { return CPlayerPrefs.GetInt("unlocked_world", 0); }
        set { CPlayerPrefs.SetInt("unlocked_world", value); }
    }

    public static int unlockedSubWorld
    {
        get { return CPlayerPrefs.GetInt("unlocked_sub_world", 0); }
        set { CPlayerPrefs.SetInt("unlocked_sub_world", value); }
    }

    public static int unlockedLevel
    {
        get { return CPlayerPrefs.GetInt("unlocked_level", 0); }
        set { CPlayerPrefs.SetInt("unlocked_level", value); }
    }

    public static bool IsFirstRewarded
    {
        get { return CPlayerPrefs.GetBool("first_rewarded", false); }
        set { CPlayerPrefs.SetBool("first_rewarded", value); }
    }

    public static bool gotFirstReward
    {
        get { return CPlayerPrefs.GetBool("free_gift_got_first_reward", false); }
        set { CPlayerPrefs.SetBool("free_gift_got_first_reward", value); }
    }

    /// <summary>
    /// Defaults to 0; MainController hides the free-gift button when the value is -1.
    /// </summary>
    public static int freeGiftProcess
    {
        get { return CPlayerPrefs.GetInt("free_gift_process", 0); }
        set { CPlayerPrefs.SetInt("free_gift_process", value); }
    }

    /// <summary>
    /// A fixed level that is not stored, 3 here and 10 for freeGiftLastRewardLevel.
    /// </summary>
    public static int freeGiftFirstRewardLevel
    {
        get { return 3; }
    }

    public static int freeGiftLastRewardLevel
    {
        get { return 10; }
    }

    public static bool IsShowChanllengeTip
    {
        get { return CPlayerPrefs.GetBool("show_challenge_tip", false); }
        set { CPlayerPrefs.SetBool("show_challenge_tip", value); }
    }

    public static int levelUsePictureHintNum
    {
        get { return CPlayerPrefs.GetInt("level_use_picture_hint_num", 0); }
        set { CPlayerPrefs.SetInt("level_use_picture_hint_num", value); }
    }

    /// <summary>
    /// Stored as one '|'-joined string, so {"SUN","MOON"} becomes "SUN|MOON". An empty or missing
    /// value reads as an empty array, and writing null stores an empty string.
    /// </summary>
    public static string[] levelPictionaryWords
    {
        get
        {
            string words = CPlayerPrefs.GetString("level_pictionary_words", string.Empty);
            return string.IsNullOrEmpty(words) ? new string[0] : words.Split('|');
        }
        set { CPlayerPrefs.SetString("level_pictionary_words", value == null ? string.Empty : string.Join("|", value)); }
    }

    /// <summary>
    /// True only when the current world, sub-world and level all equal the unlocked ones.
    /// </summary>
    public static bool IsLastLevel()
    {
        return GameState.currentWorld == unlockedWorld
            && GameState.currentSubWorld == unlockedSubWorld
            && GameState.currentLevel == unlockedLevel;
    }
}
