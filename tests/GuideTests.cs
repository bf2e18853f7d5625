// Butterfly and coin rows, and their guides (level 1 has a butterfly row, level 3 a coin row).
using System.Linq;
using UnityEngine;
using Xunit;

public class GuideTests
{
    /// <summary>
    /// Single throws unless exactly one row's answer is the guide's special answer, so the level
    /// under test must have exactly one reward row.
    /// </summary>
    private static LineWord RewardRow()
    {
        return WordRegion.instance.GetLineWords().Single(l => l.answer == WordRegion.instance.mGuideSpecialAnswer);
    }

    // The reward item the player sees on the row's middle cell, or null.
    private static Transform Item(LineWord row, string name)
    {
        // (Length - 1) / 2 picks the middle cell, for example cell 1 for a 3- or 4-letter word.
        // The item shows there as a child named like Butterfly(Clone), and null means it is
        // absent.
        return row.cells[(row.answer.Length - 1) / 2].transform.Find(name + "(Clone)");
    }

    /// <summary>
    /// This picks a different row whose answer has the same length; First throws when the level has
    /// none.
    /// </summary>
    private static string OtherAnswer(LineWord row)
    {
        return WordRegion.instance.GetLineWords().First(l => l != row && l.answer.Length == row.answer.Length).answer;
    }

    [Fact]
    public void AButterflyRowOnTheFurthestLevelPaysOnce()
    {
        LevelTests.StartAt(1);
        LineWord row = RewardRow();
        Assert.NotNull(Item(row, "Butterfly"));
        Assert.Equal(1, WordRegion.instance.GetLineWords().Count(l => Item(l, "Butterfly") != null));
        LevelTests.Enter(row.answer);
        Assert.Null(Item(row, "Butterfly"));
        // Finding the butterfly word pays 5 coins and removes the butterfly, and the reward check
        // for level 1 then reports true.
        Assert.Equal(5, CurrencyController.GetBalance());
        Assert.True(Bravivio.Utils.GetIsGiveReward(0, 0, 1));

        // After a restart the same level shows no butterfly and no guide, so the row cannot pay
        // twice.
        Play.Restart();
        Play.Click("PlayButton", 2);
        Assert.True(Play.Shown("Letter_R"));
        Assert.DoesNotContain(WordRegion.instance.GetLineWords(), l => Item(l, "Butterfly") != null);
        Assert.False(Play.Shown("ButterFlyCoinGuideBehaviour(Clone)"));
    }

    [Fact]
    public void TheButterflyGuideTracesTheWordThenGotItEndsIt()
    {
        LevelTests.StartAt(1);
        string word = WordRegion.instance.mGuideSpecialAnswer;
        Assert.Contains("ButterFlyCoinGuideBehaviour(Clone)/tipController/tipDesc text=\"Connect the word \\\"<color=#ffe720>" + word + "</color>\\\"", Play.Show());
        Assert.False(Play.Shown("GotItButton"));
        ButterFlyCoinGuideController guide = Object.FindObjectOfType<ButterFlyCoinGuideController>();
        Assert.True(guide.TeachFingerImage.gameObject.activeSelf);
        // The finger trace has 21 points, and its last, index 20, sits on the wheel letter that
        // matches the word's third character.
        Assert.Equal(21, guide.lineRenderer.positionCount);
        Assert.Equal(HeadlessPlayer.Find("Letter_" + word[2]).transform.position, guide.lineRenderer.GetPosition(20));

        LevelTests.Enter(word);
        Play.Wait(2);
        Assert.Contains("tipDesc text=\"Great! Find word with butterfly first", Play.Show());
        // Each row must fit within the region's width, with 0.01 allowed for float rounding.
        Assert.All(guide.mTempRegion.GetLineWords(), l => Assert.InRange(l.lineWidth, 0, guide.mTempRegion.GetComponent<RectTransform>().rect.width + 0.01f));
        Assert.True(GameData.Instance().isGuideAndCanShowLine);
        Play.Click("GotItButton");
        Assert.False(Play.Shown("ButterFlyCoinGuideBehaviour(Clone)"));
        Assert.False(GameData.Instance().isInGuide);
        // Got it stores the butterfly guide's key, 0-200-1; the coin guide stores 0-300-1.
        Assert.Equal("0-200-1", CPlayerPrefs.GetString("guided_keys"));
    }

    [Fact]
    public void WhileTheGuideRunsTheWheelTakesOnlyItsWord()
    {
        LevelTests.StartAt(1);
        LineWord row = RewardRow();
        LineWord other = WordRegion.instance.GetLineWords().Single(l => l.answer == OtherAnswer(row));
        string wheel = string.Concat(Pan.instance.GetAllLetters().Select(l => l.LetterText.text));
        // While the guide runs, another valid word, a made-up word and Shuffle are all ignored:
        // the row stays hidden, no try is counted and the wheel letters keep their order.
        LevelTests.Enter(other.answer, "TRE");
        Play.Click("ShuffleButton");
        Assert.False(other.isShown);
        Assert.Equal(0, WordRegion.instance.mTryTimes);
        Assert.Equal(wheel, string.Concat(Pan.instance.GetAllLetters().Select(l => l.LetterText.text)));

        LevelTests.Enter(row.answer);
        Assert.True(row.isShown);
        // Once the guide word is in and 2 seconds pass, the same other word is accepted.
        Play.Wait(2);
        LevelTests.Enter(other.answer);
        Assert.True(other.isShown);
    }

    [Fact]
    public void LeavingALevelMidGuideFreesTheWheelAndTheGuideRunsAgain()
    {
        // Quitting mid-guide and playing again brings the guide back without locking the wheel:
        // after Got it, both the guide row and the other row show.
        LevelTests.StartAt(1);
        Play.Click("MenuButton");
        Play.Click("QuitButton", 2);
        Play.Click("PlayButton", 2);
        Assert.True(Play.Shown("ButterFlyCoinGuideBehaviour(Clone)/tipController/tipDesc"));
        LineWord row = RewardRow();
        LevelTests.Enter(row.answer);
        Play.Wait(2);
        Play.Click("GotItButton");
        LevelTests.Enter(OtherAnswer(row));
        Assert.Equal(2, WordRegion.instance.GetLineWords().Count(l => l.isShown));
    }

    [Fact]
    public void TheCoinGuideShowsOnceAndItsCoinStaysUntilFound()
    {
        LevelTests.StartAt(3);
        Assert.Contains("tipDesc text=\"Some levels have a '<color=#ffe720>Coin Word</color>' to find.\"", Play.Show());
        Assert.NotNull(Item(RewardRow(), "Coin"));
        Play.Click("GotItButton");
        Assert.False(Play.Shown("ButterFlyCoinGuideBehaviour(Clone)"));
        Assert.Equal("0-300-1", CPlayerPrefs.GetString("guided_keys"));

        // With the guide done, a restart skips it but keeps the coin until the row is found;
        // finding it pays 5 and the reward check for level 3 reports true.
        Play.Restart();
        Play.Click("PlayButton", 2);
        Assert.False(Play.Shown("ButterFlyCoinGuideBehaviour(Clone)"));
        LineWord row = RewardRow();
        Assert.NotNull(Item(row, "Coin"));
        LevelTests.Enter(row.answer);
        Assert.Null(Item(row, "Coin"));
        Assert.Equal(5, CurrencyController.GetBalance());
        Assert.True(Bravivio.Utils.GetIsGiveReward(0, 0, 3));
    }
}
