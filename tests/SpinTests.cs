// The daily spinner and the lucky spin.
using System;
using System.Reflection;
using EventCenters;
using UnityEngine;
using Xunit;

/// <summary>
/// Headless play-through tests for the daily spinner dialog and for the lucky spin that the game
/// offers after wrong words. Each test sets up a game state with HomeTests.Home or Play.Start and
/// drives the UI by clicking objects by name. It forces where the wheel lands through Land. It then
/// checks the text on screen, the printed ad and store log lines, the coin balance and the stored
/// prefs. Expiry is tested by moving a stored action time back and calling Play.Restart.
/// </summary>
public class SpinTests
{
    // Lets the wheel reach full speed, sets where it lands (as the tester panel does), clicks Stop and waits
    // until it has landed. Daily angles: 70 gives 80 coins, 115 a 50% hint discount. Lucky angles: 0 gives
    // 20 coins (4x), 60 a video hint, 240 a free hint, 300 the 600-coin offer.
    private static void Land(string dialog, string controlEvent, float angle)
    {
        Play.Wait(3);
        EventCenter.DispatchEvent(new ZEvent(controlEvent, angle));
        // "(Clone)" is the suffix Unity gives instantiated prefab copies, so dialog is the prefab
        // name.
        Play.Click(dialog + "(Clone)/StopButton", 6);
    }

    // Four wrong words in level 0; the lucky-spin button slides in.
    private static void WrongWords()
    {
        LevelTests.Enter("TAE", "AET", "ETA", "TAE");
    }

    /// <summary>
    /// Can be called twice in one test, because clicking SpinButton sets the wrong-word count back
    /// to 0, so four more wrong words bring the button back.
    /// </summary>
    private static void OpenLuckySpin(float angle)
    {
        WrongWords();
        Play.Click("SpinButton");
        Land("WrongWordSpinner", EventMsg.CONTROLL_LUCKYSPIN, angle);
    }

    [Fact]
    public void DailySpinnerOpensOnceADayAndPaysTheCoinsItLandsOn()
    {
        HomeTests.Home(1);
        Assert.True(Play.Shown("DailySpinner(Clone)"));
        Play.Wait(1);
        // The physics engine's part: a peg of the turning wheel touches the pointer.
        typeof(PointerCollider).GetMethod("OnCollisionEnter2D", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(
            HeadlessPlayer.Find("DailySpinner(Clone)/pointCollider").GetComponent<PointerCollider>(), new object[] { new Collision2D { gameObject = HeadlessPlayer.Find("DailySpinner(Clone)") } });
        // The reflected collision call above is what started this clip; after Land the clip must
        // be back to Default.
        Assert.Equal("SpinRotate", Sound.instance.audioSource.clip.name);
        Land("DailySpinner", "controlldailyspin", 70);
        Assert.Equal("Default", Sound.instance.audioSource.clip.name);
        // After the wheel stops, the physics step must be Unity's default 0.02 s.
        Assert.Equal(0.02f, Time.fixedDeltaTime);
        // The balance starts at 0 here, so 80 is the prize for angle 70 alone.
        Assert.Equal(80, CurrencyController.GetBalance());
        Assert.Contains("DailySpinner(Clone)/spinText text=", Play.Show());
        Play.Restart();
        Assert.False(Play.Shown("DailySpinner(Clone)"));
        // A single restart keeps the spinner hidden; moving the last-spin time back 24 × 3600 =
        // 86400 s makes it due again.
        CUtils.SetActionTime("LastClickDailySpinnerTime", CUtils.GetCurrentTime() - 24 * 3600);
        Play.Restart();
        Assert.True(Play.Shown("DailySpinner(Clone)"));
    }

    [Fact]
    public void DailySpinnerDiscountLowersTheHintAndPictureHintPrices()
    {
        HomeTests.Home(2);
        Land("DailySpinner", "controlldailyspin", 115);
        Assert.Contains("HintPropReward(Clone)/rewardText text=\"Hint -50% for 1 hour\"", Play.Show());
        Assert.Equal(50, CPlayerPrefs.GetInt("LastPropDiscount"));
        Play.Click("DailySpinner(Clone)/ClaimButton");
        Play.Click("DailySpinner(Clone)/CloseButton");
        Play.Click("PlayButton", 2);
        // 30 is half the full price of 60, the price seen once the discount has expired.
        Assert.Contains("HintButton/hintPrice text=\"30\"", Play.Show());
        Play.Click("PictionaryCell(Clone)");
        Assert.Contains("Pictionary(Clone)/CoinsButton/Text text=\"30\"", Play.Show());
    }

    [Fact]
    public void DailySpinnerGivesOneMoreSpinForAVideoThenClose()
    {
        HomeTests.Home(1);
        Land("DailySpinner", "controlldailyspin", 70);
        // The daily spinner shows its video at ad place 5; the lucky spin uses place 8.
        Assert.Contains("[ad] show place 5", Play.Printed(() => Play.Click("DailySpinner(Clone)/WatchButton")));
        // The new spin turns the wheel; the forced angle holds it only while it stops.
        RectTransform wheel = UnityEngine.Object.FindObjectOfType<DailySpinnerDialog>().spinner;
        float angle = wheel.localEulerAngles.z;
        Play.Wait(1);
        // localEulerAngles wraps at 360, so a wheel that passes through 0 also gives a gap over 5
        // and passes.
        Assert.True(Math.Abs(wheel.localEulerAngles.z - angle) > 5);
        Land("DailySpinner", "controlldailyspin", 70);
        // Two landings at angle 70 give 80 + 80 = 160.
        Assert.Equal(160, CurrencyController.GetBalance());
        // After the extra spin the watch option is gone, so only one extra spin is given.
        Assert.False(Play.Shown("DailySpinner(Clone)/WatchButton"));
        Play.Click("DailySpinner(Clone)/CloseButton2");
        Assert.False(Play.Shown("DailySpinner(Clone)"));
    }

    [Fact]
    public void LuckySpinCoinsArePaidTimesTheMultipleWithAVideo()
    {
        Play.Start();
        WrongWords();
        Assert.True(Spin.instance.show);
        // 458 is the x position when the button is shown; 622 is the x position when it is hidden.
        Assert.Equal(458, Spin.instance.transform.localPosition.x);
        Play.Click("SpinButton");
        Assert.True(Play.Shown("WrongWordSpinner(Clone)"));
        Land("WrongWordSpinner", EventMsg.CONTROLL_LUCKYSPIN, 0);
        string show = Play.Show();
        Assert.Contains("rewardContent/CoinsReward(Clone)/coinsText text=\"20\"", show);
        // Base 20 × 4 = 80; ".*" allows any markup around the label.
        Assert.Matches("WatchButton/Text text=\".*Get 4x coins.* 80\"", show);
        Assert.Contains("[ad] show place 8", Play.Printed(() => Play.Click("WrongWordSpinner(Clone)/WatchButton")));
        // The total is 80, not 20 + 80, so the video pays the multiplied amount in place of the
        // base.
        Assert.Equal(80, CurrencyController.GetBalance());
    }

    [Fact]
    public void LuckySpinHintPrizesRevealALetter()
    {
        Play.Start();
        OpenLuckySpin(240);
        Assert.Contains("HintReward(Clone)", Play.Show());
        Play.Click("WrongWordSpinner(Clone)/ClaimButton");
        // Each hint prize fills the next letter of row 0: "T" and then "TE".
        Assert.Equal("T", LevelTests.Row(0));
        OpenLuckySpin(60);
        Assert.Contains("VideoHintReward(Clone)", Play.Show());
        Assert.Contains("[ad] show place 8", Play.Printed(() => Play.Click("WrongWordSpinner(Clone)/ClaimButton")));
        Assert.Equal("TE", LevelTests.Row(0));
        // Neither hint prize costs coins.
        Assert.Equal(0, CurrencyController.GetBalance());
    }

    [Fact]
    public void LuckySpinOfferGoesToTheStore()
    {
        Play.Start();
        OpenLuckySpin(300);
        Assert.Contains("BuyCoinReward(Clone)/numText text=\"600\"", Play.Show());
        // By default the store refuses every purchase, so no coins are paid.
        Assert.Contains("[store] purchase lucky_spin_600 -> refused", Play.Printed(() => Play.Click("WrongWordSpinner(Clone)/ClaimButton")));
        Assert.True(Play.Shown("PurchaseFailure(Clone)"));
        Assert.Equal(0, CurrencyController.GetBalance());
    }

    [Fact]
    public void LuckySpinOfferBoughtPaysItsOwnPromotion()
    {
        Play.Start();
        // Opening and closing the remove-ads promotion first shows that the later purchase pays
        // the lucky-spin offer and not that promotion.
        Play.Click("MenuButton");
        Play.Click("GameMenu(Clone)/RemoveAdsButton");
        Play.Click("Promote(Clone)/CloseButton");
        Stores.Store.pays = true;
        OpenLuckySpin(300);
        Play.Click("WrongWordSpinner(Clone)/ClaimButton");
        Assert.Equal(600, CurrencyController.GetBalance());
        // Buying the 600-coin offer does not remove ads.
        Assert.False(CUtils.IsAdsRemoved());
        Assert.True(Play.Shown("PurchaseSuccess(Clone)"));
    }

    [Fact]
    public void LuckySpinCoinsClosedWithoutTheVideoPayTheBaseOnce()
    {
        Play.Start();
        OpenLuckySpin(0);
        Play.Click("WrongWordSpinner(Clone)/CloseButton");
        Assert.Equal(20, CurrencyController.GetBalance());
        Assert.False(Play.Shown("WrongWordSpinner(Clone)"));
    }

    [Fact]
    public void DailySpinnerComesBackUntilSpunAndItsDiscountEndsAfterAnHour()
    {
        HomeTests.Home(2);
        // Closing without spinning keeps the spinner due, which is why it shows again after the
        // restart and Land can use it.
        Play.Click("DailySpinner(Clone)/CloseButton");
        Assert.Equal(0.02f, Time.fixedDeltaTime);
        Play.Restart();
        Land("DailySpinner", "controlldailyspin", 115);
        // One hour (3600 s) after the discount, the hint price returns to 60.
        CUtils.SetActionTime("LastPropDiscountTime", CUtils.GetCurrentTime() - 3600);
        Play.Restart();
        Assert.False(Play.Shown("DailySpinner(Clone)"));
        Play.Click("PlayButton", 2);
        Assert.Contains("HintButton/hintPrice text=\"60\"", Play.Show());
    }

    [Fact]
    public void SpinButtonHidesAfterSixSecondsOrAClickAndWrongWordsCountAgain()
    {
        Play.Start();
        WrongWords();
        Play.Wait(5);
        Assert.True(Spin.instance.show);
        // The button is still shown after 5 s and is gone by 7 s.
        Play.Wait(2);
        Assert.False(Spin.instance.show);
        Assert.Equal(622, Spin.instance.transform.localPosition.x);
        // The wrong-word count is 0 again once the button has been shown.
        Assert.Equal(0, WordRegion.instance.MWordWrongCount);
        // Three wrong words are not enough; the fourth brings the button back.
        LevelTests.Enter("TAE", "AET", "ETA");
        Assert.False(Spin.instance.show);
        LevelTests.Enter("TAE");
        Assert.True(Spin.instance.show);
        Play.Click("SpinButton");
        Assert.False(Spin.instance.show);
        Assert.Equal(0, WordRegion.instance.MWordWrongCount);
    }
}
