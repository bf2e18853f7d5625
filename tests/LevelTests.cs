// Playing a level: the wheel, the grid, words found, hints, level complete, next level.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    // A returning player whose saved furthest level is sub-world 0's level; Play opens it.
    internal static void StartAt(int level)
    {
        // HomeTests.Home puts the player on the home scene with this saved level, and the
        // two-second wait after Play gives the game scene time to load before the caller looks at
        // the grid.
        HomeTests.Home(level);
        Play.Click("PlayButton", 2);
    }

    /// <summary>
    /// Each word becomes one drag across the wheel objects named Letter_ plus each character, so
    /// the words must use the same capitals as those names; every drag is followed by a one-second
    /// wait in Play.Drag.
    /// </summary>
    internal static void Enter(params string[] words)
    {
        foreach (string word in words)
        {
            Play.Drag(word.Select(c => "Letter_" + c).ToArray());
        }
    }

    // The letters the player sees in a row of the grid.
    internal static string Row(int index)
    {
        // Only cells that already hold a letter match the pattern, while blanks do not. An
        // unfilled row therefore gives "" and a row with one hinted letter gives "T". The letters
        // come out in the order they appear in the dump.
        return string.Concat(Regex.Matches(Play.Show(), "WordRegion/LineWord_" + index + "/Cell_\\d+/Letter/LetterText text=\"(.)\"").Select(m => m.Groups[1].Value));
    }

    private static int Scene()
    {
        // Compared with the Const.SceneIndex values, so the build order of the registered scenes
        // must match those constants.
        return SceneManager.GetActiveScene().buildIndex;
    }

    [Fact]
    public void NewPlayerStartsInTheFirstLevel()
    {
        Play.Start();
        string show = Play.Show();
        Assert.Equal((int)Const.SceneIndex.GAME_SCENE, Scene());
        Assert.Equal(new[] { "A", "E", "T" }, Regex.Matches(show, "PanImage/Letter_./LetterText text=\"(.)\"").Select(m => m.Groups[1].Value));
        // Two rows of three cells each give 6 blanks; the missing LineWord_2 shows that this level
        // has exactly two answers.
        Assert.Equal(6, Regex.Matches(show, "LineWord_[01]/Cell_[0-2]/Blank text=\"_\"").Count);
        Assert.DoesNotContain("LineWord_2", show);
        Assert.Equal("", Row(0) + Row(1));
    }

    [Fact]
    public void DraggingAnAnswerFillsItsRow()
    {
        Play.Start();
        // Nullable, so that a callback that never fires (null) can be told apart from one
        // reporting false; Assert.True on a bool? passes only for true.
        bool? found = null;
        WordRegion.instance.RegisterAnswerFindedCallback(ok => found = ok);
        // Calls the Pan pointer handlers directly instead of Play.Drag, so the preview text can be
        // checked while the drag is still held.
        Pan.instance.OnPointerDown(new PointerEventData { pointerEnter = HeadlessPlayer.Find("Letter_T") });
        Pan.instance.OnPointerEnter(new PointerEventData { pointerEnter = HeadlessPlayer.Find("Letter_E") });
        Assert.Contains("Canvas/TextPreview/text text=\"TE\"", Play.Show());
        Pan.instance.OnPointerUp(new PointerEventData { pointerEnter = HeadlessPlayer.Find("Letter_A") });
        // The wait lets the found word settle into its row and the preview hide before they are
        // checked.
        Play.Wait(1);
        Assert.Equal("TEA", Row(0));
        Assert.Equal("", Row(1));
        Assert.False(Play.Shown("TextPreview/text"));
        Assert.Equal("compliment_Great", HeadlessPlayer.Find("Compliment/mImage").GetComponent<Image>().sprite.name);
        Assert.Equal(2, ExperienceManager.Instance().GetExperience());
        Assert.True(found);
    }

    [Fact]
    public void ExtraWrongAndShortWordsFillNoRow()
    {
        Play.Start();
        // ATE entered twice moves the bonus bar only to 1/5, so a repeated extra word is not
        // counted again, and TEA fills row 0.
        Enter("ATE", "ATE", "TEA");
        Assert.Contains("BonusWord/progressText text=\"1/5\"", Play.Show());
        // A repeated answer and letter orders that are not words leave both rows unchanged.
        Enter("TEA", "AET", "ETA", "TAE");
        Assert.Equal("TEA", Row(0));
        Assert.Equal("", Row(1));
        Assert.False(Spin.instance.show);
        // Spin is still hidden after the earlier batch and appears only after this further entry
        // and a one-second wait.
        Enter("AET");
        Play.Wait(1);
        Assert.True(Spin.instance.show);
        Assert.Equal(458, Spin.instance.transform.localPosition.x);
        // A two-letter entry brings up the prompt and changes neither the grid nor the bonus
        // count.
        Enter("TE");
        Assert.Contains("NoLetterPrompt/mTextPrompt2 text=\"No 2 letter words\"", Play.Show());
        Assert.Equal("TEA", Row(0));
        Assert.Contains("1/5", Play.Show());
    }

    [Fact]
    public void HintBuysALetterAndShuffleMixesTheWheel()
    {
        Play.Start();
        // Hints cost 60, then 120, then 180: 200 becomes 140, then 20, and the label shows the
        // next price after each buy. The third hint cannot be paid from 20, so it opens the shop
        // and leaves balance and row as they were.
        CurrencyController.SetBalance(200);
        Play.Click("HintButton");
        Assert.Equal("T", Row(0));
        Assert.Equal(140, CurrencyController.GetBalance());
        Assert.Contains("HintButton/hintPrice text=\"120\"", Play.Show());
        Play.Click("HintButton");
        Assert.Equal("TE", Row(0));
        Assert.Equal(20, CurrencyController.GetBalance());
        Assert.Contains("hintPrice text=\"180\"", Play.Show());
        Play.Click("HintButton");
        Assert.True(Play.Shown("Shop(Clone)"));
        Assert.Equal(PurchaseEntranceType.CoinNotEnough_Hint, Purchaser.instance.purchaseEntranceType);
        Assert.Equal(20, CurrencyController.GetBalance());
        Assert.Equal("TE", Row(0));

        // A fresh start gives a new data folder, so the shuffle check begins on an untouched first
        // level.
        Play.Start();
        string wheel = string.Concat(Pan.instance.GetAllLetters().Select(l => l.LetterText.text));
        Play.Click("ShuffleButton");
        string shuffled = string.Concat(Pan.instance.GetAllLetters().Select(l => l.LetterText.text));
        Assert.NotEqual(wheel, shuffled);
        // Sorting both orders shows the shuffle only reorders the same three letters, and the
        // object name follows the letter it now shows.
        Assert.Equal("AET", string.Concat(shuffled.OrderBy(c => c)));
        Assert.Contains("Letter_" + shuffled[0] + "/LetterText text=\"" + shuffled[0] + "\"", Play.Show());
        Enter("TEA");
        Assert.Equal("TEA", Row(0));
    }

    [Fact]
    public void AllAnswersFoundCompleteTheLevelAndNextLoadsTheNext()
    {
        Play.Start();
        // Finding both answers completes the level, and the eight seconds cover the completion
        // dialog appearing. The unlocked level 1 is the second level, counted from 0.
        Enter("TEA", "EAT");
        Play.Wait(8);
        string show = Play.Show();
        Assert.Contains("GameCompleted(Clone)/mTitleText text=\"Level Complete\"", show);
        Assert.Contains("GameCompleted(Clone)/mChapterNum text=\"Sunrise 1\"", show);
        Assert.Equal(1, Prefs.unlockedLevel);
        Play.Click("NextText", 2);
        show = Play.Show();
        Assert.Equal((int)Const.SceneIndex.GAME_SCENE, Scene());
        Assert.False(Play.Shown("GameCompleted(Clone)"));
        // The next level has a four-letter wheel and ten blank cells across its rows.
        Assert.Equal(new[] { "R", "A", "E", "T" }, Regex.Matches(show, "PanImage/Letter_./LetterText text=\"(.)\"").Select(m => m.Groups[1].Value));
        Assert.Equal(10, Regex.Matches(show, "WordRegion/LineWord_\\d/Cell_\\d/Blank").Count);
    }

    [Fact]
    public void NextOnAChaptersLastLevelGoesToTheWorldScene()
    {
        // Level 17 of sub-world 0 is the chapter's last, so finishing it shows Chapter Complete.
        // The coin and rating dialogs must be closed before NextButton can be clicked.
        StartAt(17);
        Enter("TAME", "MAST", "STEAM", "STREAM");
        Play.Wait(10);
        Assert.Contains("mTitleText text=\"Chapter Complete\"", Play.Show());
        Play.Click("DoubleCoinReward(Clone)/CloseButton", 3);
        Play.Click("RateMain(Clone)/CloseButton", 3);
        Assert.False(Play.Shown("NextText"));
        Play.Click("NextButton", 2);
        Assert.Equal((int)Const.SceneIndex.WORLD_SCENE, Scene());
        Assert.Contains("Canvas/Chapter text=\"Meadow\"", Play.Show());
        // The saved progress moves to world 0, sub-world 1, level 0, and Play then opens that
        // level's wheel.
        Assert.Equal(new[] { 0, 1, 0 }, new[] { Prefs.unlockedWorld, Prefs.unlockedSubWorld, Prefs.unlockedLevel });
        Play.Click("PlayButton", 2);
        Assert.Equal((int)Const.SceneIndex.GAME_SCENE, Scene());
        Assert.Equal(new[] { "S", "B", "U" }, Regex.Matches(Play.Show(), "PanImage/Letter_./LetterText text=\"(.)\"").Select(m => m.Groups[1].Value));
    }

    [Fact]
    public void EveryLevelTheCodeCountsLoadsAndItsWordsComeFromItsWheel()
    {
        int loaded = 0;
        for (int world = 0; world <= 1; world++)
        {
            for (int subWorld = 0; subWorld <= 4; subWorld++)
            {
                // The number of levels comes from GetNumLevels for each world and sub-world, and
                // loaded counts every level visited.
                for (int level = 0; level < Bravivio.Utils.GetNumLevels(world, subWorld); level++, loaded++)
                {
                    GameLevel gameLevel = Bravivio.Utils.Load(world, subWorld, level);
                    // Answers and valid words are joined and split on '|', and RemoveEmptyEntries
                    // drops the gap when either list is empty.
                    foreach (string word in (gameLevel.answers + "|" + gameLevel.validWords).Split('|', System.StringSplitOptions.RemoveEmptyEntries))
                    {
                        // Each word gets a fresh lowercase copy of the wheel, and every letter
                        // used is removed from it. With a wheel of "tea", "eat" passes, but a word
                        // with two t's fails on its second t. The words are not lowercased, so
                        // they must already be lowercase to match.
                        string wheel = gameLevel.word.ToLower();
                        foreach (char letter in word)
                        {
                            Assert.True(wheel.Contains(letter), word + " is not made of " + gameLevel.word);
                            wheel = wheel.Remove(wheel.IndexOf(letter), 1);
                        }
                    }
                }
            }
        }
        // The total ties the level counts of worlds 0 and 1 to exactly 180.
        Assert.Equal(180, loaded);
    }

    [Fact]
    public void ARestartResumesAtTheSavedLevel()
    {
        Play.Start();
        Enter("TEA", "EAT");
        Play.Wait(8);
        // Restart quits with prefs saved and starts again on the same data, so the finished
        // level's progress survives. Home shows it counted from 1, as Level 2.
        Play.Restart();
        Assert.Equal((int)Const.SceneIndex.HOME_SCENE, Scene());
        Assert.Contains("Home/TopView/LevelText text=\"Level 2\"", Play.Show());
        Play.Click("PlayButton", 2);
        Assert.True(Play.Shown("Letter_R"));
        Assert.Equal("Sunrise 2", MainController.instance.GetLevelName());
    }

    [Fact]
    public void HintsThatFillTheLastRowCompleteTheLevel()
    {
        Play.Start();
        // 360 coins pay exactly three hints (60 + 120 + 180), which reveal EAT in row 1. The last
        // hint completes the level, and its three-second wait covers the dialog appearing.
        CurrencyController.SetBalance(360);
        Enter("TEA");
        Play.Click("HintButton");
        Play.Click("HintButton");
        Play.Click("HintButton", 3);
        Assert.Equal("EAT", Row(1));
        Assert.Equal(0, CurrencyController.GetBalance());
        Assert.True(Play.Shown("GameCompleted(Clone)"));
        Assert.Equal(1, Prefs.unlockedLevel);
    }

    [Fact]
    public void TheFifthExtraWordPaysAndEmptiesTheBonusBar()
    {
        Play.Start();
        // The count is written before Restart so that the restarted game reads 4/5. The fifth
        // extra word, ATE, then shows a 25-coin reward and empties the bar, and the coins reach
        // the balance once the dialog is closed.
        CPlayerPrefs.SetInt("extra_word_count", 4);
        Play.Restart();
        Play.Wait(1);
        Assert.Contains("BonusWord/progressText text=\"4/5\"", Play.Show());
        Enter("ATE");
        string show = Play.Show();
        Assert.Contains("DoubleCoinReward(Clone)/coinRewardParent/CoinsReward(Clone)/coinsText text=\"25\"", show);
        Assert.Contains("BonusWord/progressText text=\"0/5\"", show);
        Play.Click("DoubleCoinReward(Clone)/CloseButton", 3);
        Assert.Equal(25, CurrencyController.GetBalance());
    }

    [Fact]
    public void TheWheelTakesNoWordWhileADialogIsOpen()
    {
        Play.Start();
        // With no coins the hint opens the shop, and a drag made while the shop is open fills
        // nothing.
        Play.Click("HintButton");
        Assert.True(Play.Shown("Shop(Clone)"));
        Enter("TEA");
        Assert.Equal("", Row(0));
    }
}
