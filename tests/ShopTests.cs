// Coins, the shop, purchases and promotions.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ShopTests
{
    // A new player (no coins) taps the hint: the shop opens.
    private static void OpenShop()
    {
        // A new player has no coins, so the hint cannot be paid and opens the shop.
        Play.Start();
        Play.Click("HintButton");
        Assert.True(Play.Shown("Shop(Clone)"));
    }

    // The shop row that shows these coins.
    private static void BuyRow(string coins)
    {
        // Invokes the row's button onClick directly instead of clicking it by name. Array.Find
        // returns null when no row shows that coin text, so the text must be listed.
        Array.Find(UnityEngine.Object.FindObjectsOfType<ShopItem>(), r => r.coinNum.text == coins).buyBtn.onClick.Invoke();
        Play.Wait(1);
    }

    [Fact]
    public void CoinBalancePersistsAndTheHintDebitsIt()
    {
        Play.Start();
        // Credited coins survive a restart, and the hint's 60-coin debit from 100 leaves 40, which
        // also survives one.
        CurrencyController.CreditBalance(100, true);
        Play.Restart();
        Assert.Contains("Canvas/Coins text=\"100\"", Play.Show());
        Play.Click("HintButton");
        Play.Restart();
        Assert.Equal(40, CurrencyController.GetBalance());
        Assert.Contains("Canvas/Coins text=\"40\"", Play.Show());
    }

    [Fact]
    public void ShopListsTheCatalogueAndARefusedPurchaseChangesNothing()
    {
        OpenShop();
        Assert.Equal(PurchaseEntranceType.CoinNotEnough_Hint, Purchaser.instance.purchaseEntranceType);
        // Collects each text under the shop rows in dump order, giving coins, discount and price
        // per row.
        string rows = string.Join("|", Regex.Matches(Play.Show(), "ShopItem\\(Clone\\)/\\w+ text=\"([^\"]*)\"").Select(m => m.Groups[1].Value));
        Assert.Equal("1200|50%|$ 1.99|600|$ 0.99|1500|20% extra|$ 1.99|3500|30% extra|$ 4.99", rows);
        // Play.Start leaves the store refusing, so clicking the first BuyButton reports coins_3500
        // refused, shows the failure dialog and credits nothing.
        Assert.Contains("[store] purchase coins_3500 -> refused", Play.Printed(() => Play.Click("BuyButton")));
        Assert.True(Play.Shown("PurchaseFailure(Clone)"));
        Assert.Equal(0, CurrencyController.GetBalance());
    }

    [Fact]
    public void PictureHintWithTooFewCoinsOpensTheShopAndABoughtPackPaysForTheHint()
    {
        // On level 2 with no coins the picture price opens the shop. Buying the 600 pack then pays
        // the 60-coin picture, leaving 540 and one use.
        LevelTests.StartAt(2);
        Play.Click("PictionaryCell(Clone)");
        Play.Click("Pictionary(Clone)/CoinsButton");
        Assert.True(Play.Shown("Shop(Clone)"));
        Assert.Equal(PurchaseEntranceType.CoinNotEnough_Pictionary, Purchaser.instance.purchaseEntranceType);
        Stores.Store.pays = true;
        BuyRow("600");
        Assert.Equal(540, CurrencyController.GetBalance());
        Assert.Equal(1, Prefs.levelUsePictureHintNum);
    }

    [Fact]
    public void PaidCoinPackShowsPurchaseSuccessAndCreditsTheCoins()
    {
        OpenShop();
        Stores.Store.pays = true;
        // Once the store pays, the same button credits 3500 and the success dialog shows that
        // amount.
        Assert.Contains("[store] purchase coins_3500 -> paid", Play.Printed(() => Play.Click("BuyButton")));
        Assert.Contains("PurchaseSuccess(Clone)/coinNum text=\"3500Coins\"", Play.Show());
        Assert.Equal(3500, CurrencyController.GetBalance());
    }

    [Fact]
    public void StarterPackBoughtInTheShopPaysItsOwnReward()
    {
        OpenShop();
        Stores.Store.pays = true;
        // The starter pack row credits 1200 and sets StarterPack_rewarded. After two further
        // hints, no cell with coin text 1200 is in the dump.
        BuyRow("1200");
        Assert.Equal(1200, CurrencyController.GetBalance());
        Assert.True(CPlayerPrefs.GetBool("StarterPack_rewarded", false));
        Play.Click("PurchaseSuccess(Clone)/CloseButton");
        Play.Click("Shop(Clone)/CloseButton");
        Play.Click("HintButton");
        Play.Click("HintButton");
        Assert.DoesNotContain("coinNum text=\"1200\"", Play.Show());
    }

    [Fact]
    public void RemoveAdsBoughtHidesNoAdsAndStopsInterstitials()
    {
        Play.Start();
        // At level 6 a restart shows one interstitial. Buying remove ads hides NoAdsButton, and
        // after the next restart no interstitial is shown.
        Prefs.unlockedLevel = 6;
        Play.Restart();
        Assert.Equal(1, AdController.Instance.InterstitialImpressions);
        Play.Click("NoAdsButton");
        Assert.Contains("Promote(Clone)/BuyButton/Text text=\"$ 2.99\"", Play.Show());
        Stores.Store.pays = true;
        Play.Click("Promote(Clone)/BuyButton");
        Assert.True(CUtils.IsAdsRemoved());
        Assert.False(Play.Shown("NoAdsButton"));
        Play.Restart();
        Assert.Equal(0, AdController.Instance.InterstitialImpressions);
        Assert.False(Play.Shown("NoAdsButton"));
    }

    [Fact]
    public void NoAdsAndTheGameMenuShowTheRemoveAdsPromotion()
    {
        Play.Start();
        // The game menu opens the same RemoveAds promotion. A refused purchase leaves ads on, and
        // after quitting to home NoAdsButton shows the $ 2.99 offer.
        Play.Click("MenuButton");
        Play.Click("GameMenu(Clone)/RemoveAdsButton");
        Assert.Equal(PromoteType.RemoveAds, PromoteController.instance.nowPromote.type);
        Assert.Contains("[store] purchase remove_ads -> refused", Play.Printed(() => Play.Click("Promote(Clone)/BuyButton")));
        Assert.True(Play.Shown("PurchaseFailure(Clone)"));
        Play.Click("PurchaseFailure(Clone)/CloseButton");
        Play.Click("Promote(Clone)/CloseButton");
        Assert.False(Play.Shown("Promote(Clone)"));
        Play.Click("MenuButton");
        Play.Click("GameMenu(Clone)/QuitButton", 2);
        Play.Click("NoAdsButton");
        Assert.Contains("Promote(Clone)/BuyButton/Text text=\"$ 2.99\"", Play.Show());
        Assert.False(CUtils.IsAdsRemoved());
    }

    [Fact]
    public void ClosingTheShopOffersAVideoForCoins()
    {
        OpenShop();
        Play.Click("Shop(Clone)/CloseButton");
        // The short wait keeps the reward dialog open. Any amount from 45 to 75 is accepted, but
        // the dialog must show the credited amount.
        Assert.Contains("[ad] show", Play.Printed(() => Play.Click("RewardedVideo(Clone)/WatchButton", 0.1f)));
        int coins = CurrencyController.GetBalance();
        Assert.InRange(coins, 45, 75);
        Assert.Contains("CoinsReward(Clone)/coinsText text=\"" + coins + "\"", Play.Show());
    }

    [Fact]
    public void BuyingWithNoNetworkOpensPurchaseNoNetwork()
    {
        // With GAME_OFFLINE set, the store is never asked and the no-network dialog opens in place
        // of the failure dialog.
        Play.Start(true, "GAME_OFFLINE=1");
        Play.Click("HintButton");
        Assert.DoesNotContain("[store]", Play.Printed(() => Play.Click("BuyButton")));
        Assert.True(Play.Shown("PurchaseNoNetwork(Clone)"));
        Assert.False(Play.Shown("PurchaseFailure(Clone)"));
    }

    [Fact]
    public void ClosingTheShopOffersNoVideoAfterAPurchaseOrOverAnotherDialog()
    {
        OpenShop();
        Stores.Store.pays = true;
        // After a paid purchase, closing the shop offers no video.
        Play.Click("BuyButton");
        Play.Click("PurchaseSuccess(Clone)/CloseButton");
        Play.Click("Shop(Clone)/CloseButton");
        Assert.False(Play.Shown("RewardedVideo(Clone)"));

        // Closing a shop opened from the picture dialog returns to that dialog, with no video
        // offer.
        LevelTests.StartAt(2);
        Play.Click("PictionaryCell(Clone)");
        Play.Click("Pictionary(Clone)/CoinsButton");
        Play.Click("Shop(Clone)/CloseButton");
        Assert.True(Play.Shown("Pictionary(Clone)"));
        Assert.False(Play.Shown("RewardedVideo(Clone)"));
    }

    [Fact]
    public void StarterPackPopupNeedsLevelThreeAndStopsAfterThreeOrOnceBought()
    {
        // The starter pack popup stays away at level 2 and appears on each of three restarts at
        // level 3. A refused buy credits nothing, and a fourth restart shows no popup.
        Play.Start();
        Prefs.unlockedLevel = 2;
        Play.Restart();
        Assert.False(Play.Shown("Promote(Clone)"));
        Prefs.unlockedLevel = 3;
        for (int i = 0; i < 3; i++)
        {
            Play.Restart();
            Assert.True(Play.Shown("Promote(Clone)"));
        }
        Assert.Contains("Promote(Clone)/BuyButton/Text text=\"$ 1.99\"", Play.Show());
        Assert.Contains("Promote(Clone)/Discount/Text text=\"50%\"", Play.Show());
        Assert.Contains("[store] purchase starter_pack -> refused", Play.Printed(() => Play.Click("Promote(Clone)/BuyButton")));
        Assert.Equal(0, CurrencyController.GetBalance());
        Play.Restart();
        Assert.False(Play.Shown("Promote(Clone)"));

        // A fresh player who buys the pack at level 3 gets 1200 coins and no popup on the next
        // restart.
        Play.Start();
        Prefs.unlockedLevel = 3;
        Play.Restart();
        Stores.Store.pays = true;
        Play.Click("Promote(Clone)/BuyButton");
        Assert.Equal(1200, CurrencyController.GetBalance());
        Play.Restart();
        Assert.False(Play.Shown("Promote(Clone)"));
    }
}
