/*
 * Runs one level screen. On Start it loads either a random challenge or the chosen world,
 * sub-world and level, then hands the level to Pan and WordRegion. Awake sets the static instance,
 * which Pan uses to ask CanInput. The mask overlay is hidden on any frame where GameData flags no
 * dialog-like UI.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainController : MonoBehaviour
{
    public static MainController instance;
    public GameObject FreeGiftGo;
    public GameObject mask;
    public NoLetterTextPrompt noLetterTextPrompt;

    private GameLevel gameLevel;
    private int world;
    private int subWorld;
    private int level;
    private bool isChallenge;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        world = GameState.currentWorld;
        subWorld = GameState.currentSubWorld;
        level = GameState.currentLevel;
        // isChallenge chooses the loader here, and later the level name and the completion dialog.
        isChallenge = LevelModeUtil.GetSingleton().currentLevelMode == LevelMode.Challenger;
        if (isChallenge)
        {
            Bravivio.Utils.RandomChallengeLevel();
            gameLevel = Bravivio.Utils.LoadChallenge();
        }
        else
        {
            gameLevel = Bravivio.Utils.Load(world, subWorld, level);
        }

        HideMask();
        // The free-gift button shows only after its guide has been shown and while freeGiftProcess
        // is not -1.
        FreeGiftGo.SetActive(CPlayerPrefs.GetBool("freeGiftGuideShow", false) && Prefs.freeGiftProcess != -1);
        ExperienceManager.Instance().SetLastLevelExperience();
        if (AdController.Instance != null)
        {
            AdController.Instance.RequestInGameBanner(true);
        }

        Pan.instance.Load(gameLevel);
        WordRegion.instance.Load(gameLevel, world, subWorld, level);
        LevelModeUtil.GetSingleton().CheckShowChallengeTip();
        PictionaryManager.Instance().StartPreRequestForPictionary();
    }

    void Update()
    {
        if (mask.activeSelf && !GameData.Instance().isHasOtherLikeDialogUI)
        {
            HideMask();
        }
    }

    void OnDestroy()
    {
        if (AdController.Instance != null && AdController.Instance.BannerIsShow)
        {
            AdController.Instance.HideInGameBanner();
        }
    }

    public string GetLevelName()
    {
        if (isChallenge)
        {
            return "Challenge";
        }
        // level is zero-based: with sub-name X and level 4 the name is "X 5".
        return Bravivio.Utils.LoadLevelName().GetLevelSubName(world, subWorld) + " " + (level + 1);
    }

    public int GetSmallestLetter()
    {
        // Gives the shortest answer length among the '|'-separated answers, for example 3 for
        // "CAT|ACT|TACT". It returns -1 when no level is loaded or the level has no answers.
        List<string> answers = gameLevel != null ? CUtils.BuildListFromString<string>(gameLevel.answers, '|') : null;
        if (answers == null || answers.Count == 0)
        {
            return -1;
        }
        int smallest = int.MaxValue;
        foreach (string answer in answers)
        {
            smallest = System.Math.Min(smallest, answer.Length);
        }
        return smallest;
    }

    public bool CanInput()
    {
        // Input is blocked while GameData flags dialog-like UI or DialogController shows a dialog;
        // a missing DialogController counts as no dialog.
        return !GameData.Instance().isHasOtherLikeDialogUI
            && (DialogController.instance == null || !DialogController.instance.IsDialogShowing());
    }

    public void ShowMask()
    {
        mask.SetActive(true);
    }

    public void HideMask()
    {
        mask.SetActive(false);
    }

    public void OnLevelCompleted()
    {
        DialogController.instance.ShowDialog(isChallenge ? DialogType.ChallengeComplete : DialogType.GameCompleted, DialogShow.STACK);
    }
}
