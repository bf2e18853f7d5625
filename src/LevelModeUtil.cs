/*
 * A lazily created singleton that tracks the level mode and a challenge counter. The constructor
 * sets Custom mode and draws how many counted wins are needed. CheckLevelMode either ends a
 * challenge, reporting the result and drawing a new target, or counts a won level. LoadNextLevel
 * picks the next scene and may show an interstitial.
 */
using UnityEngine;
using Bravivio;

/// <summary>
/// 关卡模式指定
/// </summary>
public class LevelModeUtil
{
    private static LevelModeUtil mSingleton;

    //定义并为其赋值（该方法替代之前的切换场景的方法）
    public System.Action OnNextClickAction;

    int challengeModeNeedLevels;
    int challengeModeCurrentCount;
    public LevelMode currentLevelMode { get; private set; }

    LevelModeUtil()
    {
        currentLevelMode = LevelMode.Custom;

        //判断是否是过关卡AB测试挑战(模式或正常的模式，Challenge模式和normal模式各1个，normal模式不发生随机)
        RandomNeedLevel();
    }

    public static LevelModeUtil GetSingleton()
    {
        // The first call builds the instance and every later call returns that same instance.
        return mSingleton = mSingleton ?? new LevelModeUtil();
    }

    public void RandomNeedLevel ()
    {
        this.challengeModeCurrentCount = 0;
        // Random.Range with ints excludes its upper bound, so the target is 3 to 6 unless a test
        // override supplies it. The counter restarts at 0 each time.
        this.challengeModeNeedLevels = (TestUtils.Instance != null && TestUtils.Instance.IsControlChallengeLevel) ? TestUtils.Instance.ControlChallengeResult : Random.Range (3, 7);
        Debug.Log("challengeModeNeedLevels==="+ challengeModeNeedLevels);
    }


    #region 判断展示挑战模式
    public void CheckShowChallengeTip()
    {
        if (GameState.currentSubWorld > 0 && Prefs.IsLastLevel() && !Prefs.IsShowChanllengeTip)
        {
            //显示Saga闯关提示
            GameObject.Instantiate(Resources.Load("AlphaBetTips") as GameObject);
            // The flag is persisted, so the tip is created at most once.
            Prefs.IsShowChanllengeTip = true;
        }
    }
    #endregion

    public void CheckLevelMode(bool isSuccess)
    {
        int chapterNum = Bravivio.Utils.GetChapterNum(GameState.currentWorld, GameState.currentSubWorld);
        // A level counts only when Prefs.IsLastLevel is true and the chapter is above 2, or the
        // chapter is 2 and the level index is above 0. Chapter 2 at level 0 does not count.
        bool isCountedLevel = (chapterNum > 2 || (chapterNum == 2 && GameState.currentLevel > 0)) && Prefs.IsLastLevel();
        //判断当前关卡模式
        if (currentLevelMode == LevelMode.Challenger)
        {
            // A challenge reports its result and draws a fresh target whether it was won or lost.
            Bravivio.Utils.ChallengeLevelOver(isSuccess);
            this.RandomNeedLevel();
        }
        else if(isCountedLevel)
        {
            if(isSuccess)
            {
                challengeModeCurrentCount++;
            }
        }
    }

    public void UpdateLevelMode()
    {
        // The setter is private, so only this class changes the mode.
        currentLevelMode = LevelMode.Custom;
    }

    public bool IsCanShowChallege()
    {
        return false;
    }

    public void EnsureChallenge()
    {
        CUtils.LoadScene(Const.SceneIndex.GAME_SCENE,false,null);
    }
    
    public void LoadNextLevel()
    {
        int curIndex = GameState.currentLevel;
        int total = Bravivio.Utils.GetNumLevels(GameState.currentWorld, GameState.currentSubWorld);
        // Level index 0 leads back to the world scene and any other index reloads the game scene.
        // curIndex is read before either load.
        if (GameState.currentLevel == 0)
        {
            CUtils.LoadScene(Const.SceneIndex.WORLD_SCENE, false, null);
        }
        else
        {
            CUtils.LoadScene(Const.SceneIndex.GAME_SCENE, false, null);
        }
        // The interstitial with placement "2" is requested only when another level follows in this
        // subworld.
        if (curIndex + 1 < total)
        {
            AdController.Instance.ShowInterstitial("2", null, true);
        }
    }
}
