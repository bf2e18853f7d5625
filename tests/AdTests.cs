// Rewarded videos, coin rewards and interstitials through AdController.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class AdTests
{
    /// <summary>
    /// Answers go in in upper case, then 8 seconds pass before the test goes on.
    /// </summary>
    private static void Solve(params string[] words)
    {
        LevelTests.Enter(Array.ConvertAll(words, w => w.ToUpper()));
        Play.Wait(8);
    }

    // The fifth bonus word (level 0's "ate") opens the bonus-word reward, 25 coins or 3x with video "5".
    private static void BonusWord()
    {
        CPlayerPrefs.SetInt("extra_word_count", 4);
        Play.Drag("Letter_A", "Letter_T", "Letter_E");
    }

    [Fact]
    public void FreeCoinsButtonPlaysVideoAndCreditsCoins()
    {
        Play.Start();
        // The free-coins video is ad place 4. The credited amount is only bounded, 45 to 75, and
        // the button stays hidden until 5 more seconds pass.
        Assert.Contains("[ad] show place 4 ", Play.Printed(() => Play.Click("FreeCoinsButton", 0.2f)));
        Assert.True(Play.Shown("CoinsReward(Clone)"));
        Assert.InRange(CurrencyController.GetBalance(), 45, 75);
        Assert.False(Play.Shown("FreeCoinsButton"));
        Play.Wait(5);
        Assert.True(Play.Shown("FreeCoinsButton"));
    }

    [Fact]
    public void DoubleCoinRewardClaimPaysTheMultipleAndClosePaysTheBaseOnce()
    {
        Play.Start();
        BonusWord();
        // Closing the popup pays the base 25. The balance is kept across the restart, so claiming
        // 3x through video 5 adds 75, for 100 in all.
        Play.Click("CloseButton", 2);
        Assert.Equal(25, CurrencyController.GetBalance());
        Assert.False(Play.Shown("DoubleCoinReward(Clone)"));
        Play.Restart();
        BonusWord();
        Assert.Contains("Get 3x coins", Play.Show());
        Assert.Contains("[ad] show place 5 ", Play.Printed(() => Play.Click("ClaimButton", 2)));
        Assert.Equal(25 + 75, CurrencyController.GetBalance());
    }

    [Fact]
    public void FreeGiftButtonPaysTheNewPlayer200CoinsForVideo6()
    {
        Play.Start();
        Prefs.unlockedLevel = 1;
        Play.Restart();
        Play.Click("FreeGiftButton");
        Assert.Contains("[ad] show place 6 ", Play.Printed(() => Play.Click("WatchButton")));
        // Video 6 pays 200 once; the first-reward flag is then set and the button is gone.
        Assert.Equal(200, CurrencyController.GetBalance());
        Assert.True(Prefs.IsFirstRewarded);
        Assert.False(Play.Shown("FreeGiftButton"));
    }

    [Fact]
    public void InterstitialsShowOnHomeEntryAndAfterMidChapterLevels()
    {
        Play.Start();
        // Level 8 passes the interstitial gate, so entering home shows place 1.
        Prefs.unlockedLevel = 8;
        Assert.Contains("[ad] show place 1 ", Play.Printed(() => Play.Restart()));
        Assert.Equal(1, AdController.Instance.InterstitialImpressions);
        Play.Click("PlayButton", 2);
        Solve("bar", "ear", "bear", "bare");
        Play.Click("NextText", 2);
        Solve("lie", "mile", "lime");
        // Impressions reach 2: the one from home plus this one. Leaving the first of the two
        // levels therefore showed none, and place 2 comes only after the second.
        Assert.Contains("[ad] show place 2 ", Play.Printed(() => Play.Click("NextText", 2)));
        Assert.Equal(2, AdController.Instance.InterstitialImpressions);
    }

    [Fact]
    public void VideoWithNoNetworkShowsToastAndClosesUnrewarded()
    {
        Play.Start();
        BonusWord();
        // Going offline after the popup opened makes the claim print no ad; escaping then leaves
        // just the base 25.
        Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
        Assert.DoesNotContain("[ad]", Play.Printed(() => Play.Click("ClaimButton", 0.2f)));
        Assert.Contains("Toast/text text=\"Check your internet connection\\nand try again\"", Play.Show());
        Play.Key(UnityEngine.KeyCode.Escape, 2);
        Assert.Equal(25, CurrencyController.GetBalance());
    }

    [Fact]
    public void NoInterstitialBelowTheLevelGateOrWithAdsRemoved()
    {
        Play.Start();
        Prefs.unlockedLevel = 5;
        // Level 5 is below the gate. At level 8 with ads removed, no ad of any place shows and no
        // impression is counted.
        Assert.DoesNotContain("[ad] show place 1 ", Play.Printed(() => Play.Restart()));
        Prefs.unlockedLevel = 8;
        CUtils.SetRemoveAds(true);
        Assert.DoesNotContain("[ad] show", Play.Printed(() => Play.Restart()));
        Assert.Equal(0, AdController.Instance.InterstitialImpressions);
    }

    [Fact]
    public void LevelCompleteVideoPaysTheCoinsItOffers()
    {
        Play.Start();
        Solve("tea", "eat");
        // The digits between '>' and '<' in NextButton's text are the offered coins; for example
        // '>30<' gives 30. The balance after video 7 must equal exactly that.
        int offered = int.Parse(Regex.Match(Play.Show(), @"NextButton/Text text="".*?>(\d+)<").Groups[1].Value);
        Assert.Contains("[ad] show place 7 ", Play.Printed(() => Play.Click("NextButton", 2)));
        Assert.Equal(offered, CurrencyController.GetBalance());
    }
}
