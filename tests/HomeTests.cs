// The home screen, the menus, rating, quitting and the free-gift scheme.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HomeTests
{
    // A returning player whose saved furthest level is sub-world 0's level: the home screen.
    internal static void Home(int level, params string[] settings)
    {
        // The level is stored after Play.Start and before Restart, which relaunches with the given
        // settings, such as GAME_PLATFORM=Android.
        Play.Start();
        Prefs.unlockedLevel = level;
        Play.Restart(settings);
    }

    private static void Solve(params string[] words)
    {
        LevelTests.Enter(Array.ConvertAll(words, w => w.ToUpper()));
        Play.Wait(8);
    }

    [Fact]
    public void ReturningPlayerHomeShowsLevelSnowPopupsAndPlaysTheFurthestLevel()
    {
        Home(3);
        string home = Play.Show();
        // Saved level 3 shows as Level 4, and Play then sets currentLevel to 3, so the label is
        // the level index plus one.
        Assert.Contains("Home/TopView/LevelText text=\"Level 4\"", home);
        Assert.True(Play.Shown("snow0"));
        Assert.True(Play.Shown("DailySpinner(Clone)"));
        Assert.Contains("promoteTitle text=\"StarterPack\"", home);
        // This reads UICamera's private onScreenSizeChanged delegate and counts its handlers. The
        // count must be the same after Play, so starting a level leaves no extra handler behind.
        Func<int> coverHandlers = () => ((Action)typeof(UICamera).GetField("onScreenSizeChanged", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UICamera.instance)).GetInvocationList().Length;
        int handlers = coverHandlers();
        Play.Click("PlayButton", 2);
        Assert.Equal(handlers, coverHandlers());
        Assert.Equal(3, GameState.currentLevel);
        Assert.Contains("Letter_G", Play.Show());
    }

    [Fact]
    public void SideMenuRateNoAdsAndFeedback()
    {
        // With the Android setting, Rate prints a market link and Feedback goes through
        // AndroidMethodUtils.
        Home(1, "GAME_PLATFORM=Android");
        Play.Click("CloseButton");
        Play.Click("MenuButton");
        Assert.Contains("SideMenu/Items/RateButton", Play.Show());
        Assert.Contains("[device] open market://details?id=", Play.Printed(() => Play.Click("RateButton")));
        Assert.True(CUtils.IsGameRated());
        // Once the game is rated, the side menu no longer lists Rate, and closing the menu with
        // Escape shows no exit toast.
        Play.Click("MenuButton");
        Assert.DoesNotContain("RateButton", Play.Show());
        Play.Click("MenuButton");
        Play.Key(KeyCode.Escape);
        Assert.DoesNotContain("RateButton", Play.Show());
        Assert.DoesNotContain("Toast/text", Play.Show());
        Play.Click("NoAdsButton");
        Assert.Contains("promoteTitle text=\"RemoveAds\"", Play.Show());
        Play.Click("CloseButton");
        Assert.Contains("AndroidMethodUtils.OpenFeedbackPage(support@example.com", Play.Printed(() => Play.Click("FeedbackButton")));
    }

    [Fact]
    public void EscapeTwiceWithinTwoSecondsQuits()
    {
        Home(1);
        Play.Click("CloseButton");
        // The first Escape only shows the exit toast, which is gone 2 seconds later. A press after
        // that, followed by a 2.5 second wait, does not quit either, while two presses back to
        // back do, and quitting writes PlayerPrefs.json.
        Play.Key(KeyCode.Escape);
        Assert.Contains("Toast/text text=\"Press again to exit the app\"", Play.Show());
        Play.Wait(2);
        Assert.DoesNotContain("Toast/text", Play.Show());
        Play.Key(KeyCode.Escape, 2.5f);
        Assert.False(Application.quitRequested);
        Play.Key(KeyCode.Escape);
        Play.Key(KeyCode.Escape);
        Assert.True(Application.quitRequested);
        Assert.True(File.Exists(Path.Combine(Play.dataDir, "PlayerPrefs.json")));
    }

    [Fact]
    public void GameMenuClosesRemovesAdsSharesAndQuits()
    {
        Play.Start();
        Play.Click("MenuButton");
        Assert.True(Play.Shown("GameMenu(Clone)"));
        Play.Click("CloseButton");
        Assert.False(Play.Shown("GameMenu(Clone)"));
        Play.Click("MenuButton");
        // The RemoveAds promotion opens after a delay: it is absent 0.1 s after the click and
        // shown 0.2 s later. The share likewise prints nothing within 0.3 s and has printed 0.2 s
        // after that.
        Play.Click("RemoveAdsButton", 0.1f);
        Assert.False(Play.Shown("Promote(Clone)"));
        Play.Wait(0.2f);
        Assert.Contains("promoteTitle text=\"RemoveAds\"", Play.Show());
        Play.Click("CloseButton");
        Play.Click("MenuButton");
        Assert.DoesNotContain("[device] share", Play.Printed(() => Play.Click("AskFriendButton", 0.3f)));
        Assert.Contains("[device] share screenshot", Play.Printed(() => Play.Wait(0.2f)));
        Play.Click("MenuButton");
        Play.Click("QuitButton");
        // Quit from the game menu returns to the home scene, which shows Level 1.
        Assert.Equal((int)Const.SceneIndex.HOME_SCENE, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("LevelText text=\"Level 1\"", Play.Show());
    }

    [Fact]
    public void RatePromptAfterItsLevelLeadsToTheStorePageThenNext()
    {
        Home(5);
        Play.Click("PlayButton", 2);
        // Level index 5 is a rate level: completing it shows RateMain instead of Next. Yes twice
        // opens the store page, marks the game rated and brings Next back.
        Solve("hat", "has", "hats");
        Assert.True(Play.Shown("RateMain(Clone)"));
        Assert.False(Play.Shown("NextButton"));
        Play.Click("YesButton");
        Assert.True(Play.Shown("RateUs(Clone)"));
        Assert.Contains("[device] open market://details?id=", Play.Printed(() => Play.Click("YesButton")));
        Assert.True(CUtils.IsGameRated());
        Assert.True(Play.Shown("NextButton"));
    }

    [Fact]
    public void FreeGiftSchemeStartsCountsLevelsAndPaysBothGifts()
    {
        Play.Start();
        // A new player's Hint leads through two dialogs to a claim that pays 100 and starts the
        // gift scheme at 0 of 10; one solved level moves it to 1/10.
        Play.Click("HintButton");
        Play.Click("CloseButton");
        Play.Click("CloseButton");
        Play.Click("ClaimButton", 0.2f);
        Play.Key(KeyCode.Escape, 2);
        Assert.Equal(100, CurrencyController.GetBalance());
        Assert.Contains("GiftProgressButton/Progress text=\"0/10\"", Play.Show());
        Play.Click("CloseButton");
        Solve("tea", "eat");
        Play.Click("NextText", 2);
        Assert.Contains("GiftProgressButton/Progress text=\"1/10\"", Play.Show());

        // At 3 levels the first gift is due, and claiming it through video 5 pays 150. At 10 the
        // second gift's 2x claim pays 200, after which the scheme ends at -1 and its button goes.
        Prefs.freeGiftProcess = 3;
        Play.Click("GiftProgressButton");
        Play.Click("ClaimButton", 0.2f);
        Assert.Contains("[ad] show place 5 ", Play.Printed(() => Play.Click("ClaimButton", 2)));
        Assert.Equal(100 + 150, CurrencyController.GetBalance());
        Prefs.freeGiftProcess = 10;
        Play.Click("GiftProgressButton");
        Play.Click("ClaimButton", 0.2f);
        Assert.Contains("Get 2x coins", Play.Show());
        Play.Click("ClaimButton", 2);
        Assert.Equal(100 + 150 + 200, CurrencyController.GetBalance());
        Assert.Equal(-1, Prefs.freeGiftProcess);
        Assert.False(Prefs.gotFirstReward);
        Assert.False(Play.Shown("GiftProgressButton"));
    }

    [Fact]
    public void PauseSchedulesTheDailySpinReminderOnAndroidOnly()
    {
        Home(1, "GAME_PLATFORM=Android");
        // An Android pause cancels reminder 2 and schedules it again.
        string device = Play.Printed(() => HeadlessPlayer.Pause(true));
        Assert.Contains("UnityNotificationManager.CancelNotification(2)", device);
        Assert.Contains("UnityNotificationManager.SetNotification(True, 64800000, 2, 1200000,", device);
        Play.Click("CloseButton");
        // With the prefs file deleted, the double-Escape quit schedules the reminder and writes
        // PlayerPrefs.json anew.
        File.Delete(Path.Combine(Play.dataDir, "PlayerPrefs.json"));
        string quit = Play.Printed(() => { Play.Key(KeyCode.Escape); Play.Key(KeyCode.Escape); });
        Assert.Contains("UnityNotificationManager.SetNotification(", quit);
        Assert.True(Application.quitRequested);
        Assert.True(File.Exists(Path.Combine(Play.dataDir, "PlayerPrefs.json")));
        Play.Start(false);
        // After Play.Start(false), pause, resume and quit print no device line, and
        // Play.NoExceptions must pass.
        Assert.DoesNotContain("[device]", Play.Printed(() => { HeadlessPlayer.Pause(true); HeadlessPlayer.Pause(false); Application.Quit(); }));
        Play.NoExceptions();
    }

    [Fact]
    public void RatePromptNoGoesToFeedbackCloseGoesOnAndARatedGameIsNotAsked()
    {
        Home(5, "GAME_PLATFORM=Android");
        Play.Click("PlayButton", 2);
        Solve("hat", "has", "hats");
        // No leads to the feedback dialog, whose Yes opens the feedback page without marking the
        // game rated, and Next then shows.
        Play.Click("NoButton");
        Assert.True(Play.Shown("RateFeedback(Clone)"));
        Assert.Contains("AndroidMethodUtils.OpenFeedbackPage(", Play.Printed(() => Play.Click("YesButton")));
        Assert.False(CUtils.IsGameRated());
        Assert.True(Play.Shown("NextButton"));

        Home(5);
        Play.Click("PlayButton", 2);
        Solve("hat", "has", "hats");
        // Closing the rate prompt also brings Next back.
        Play.Click("CloseButton");
        Assert.True(Play.Shown("NextButton"));

        Home(5);
        // A game marked rated before the level gets no prompt at all.
        CUtils.RateGame(true);
        Play.Click("PlayButton", 2);
        Solve("hat", "has", "hats");
        Assert.False(Play.Shown("RateMain(Clone)"));
        Assert.True(Play.Shown("NextButton"));
    }

    [Fact]
    public void FreeGiftBelowTheFirstGiftPaysNothingAndTheLastUnclaimedPaysBoth()
    {
        Play.Start();
        // Progress 2 is one short of the first gift, so Claim pays nothing and closes the dialog.
        Prefs.freeGiftProcess = 2;
        CPlayerPrefs.SetBool("freeGiftGuideShow", true);
        Play.Restart();
        Play.Click("GiftProgressButton");
        Assert.Contains("content_txt text=\"Complete 1 more level to get free gift\"", Play.Show());
        Play.Click("ClaimButton");
        Assert.Equal(0, CurrencyController.GetBalance());
        Assert.False(Play.Shown("FreeGiftProcess(Clone)"));

        // At 10 with no gift taken, closing the video offer pays the first gift's base 50, and
        // closing the 2x offer pays the second gift's base 100, 150 in all. Together with the test
        // above, the video claims are 50 x 3 = 150 and 100 x 2 = 200.
        Prefs.freeGiftProcess = 10;
        Play.Click("GiftProgressButton");
        Play.Click("ClaimButton", 0.2f);
        Play.Click("CloseButton", 2);
        Assert.Equal(50, CurrencyController.GetBalance());
        Assert.Contains("Get 2x coins", Play.Show());
        Play.Click("CloseButton", 2);
        Assert.Equal(50 + 100, CurrencyController.GetBalance());
        Assert.Equal(-1, Prefs.freeGiftProcess);
        Assert.False(Prefs.gotFirstReward);
    }

    [Fact]
    public void NoReminderForANewPlayerAndEscapeClosesADialogBeforeAskingToQuit()
    {
        // A new player on Android gets no reminder when pausing.
        Play.Start(true, "GAME_PLATFORM=Android");
        Assert.DoesNotContain("SetNotification", Play.Printed(() => HeadlessPlayer.Pause(true)));
        HeadlessPlayer.Pause(false);

        Home(1);
        Assert.True(Play.Shown("DailySpinner(Clone)"));
        // Escape first closes the open DailySpinner, with no exit toast and no quit.
        Play.Key(KeyCode.Escape);
        Assert.False(Play.Shown("DailySpinner(Clone)"));
        Assert.DoesNotContain("Toast/text", Play.Show());
        Assert.False(Application.quitRequested);

        // Escape while the last dialog is still closing: nothing reacts.
        Play.Click("NoAdsButton");
        Play.Click("CloseButton", 0);
        Play.Key(KeyCode.Escape);
        Assert.False(Play.Shown("Promote(Clone)"));
        Assert.DoesNotContain("Toast/text", Play.Show());
    }
}
