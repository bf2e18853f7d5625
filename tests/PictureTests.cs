// Picture words: picture hints, the picture download from the game's server, remote settings.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class PictureTests : IDisposable
{
    /// <summary>
    /// Set only by Server; Dispose stops it after each test, and it stays null for tests that never
    /// start a server.
    /// </summary>
    private HttpListener server;

    // The server stand-in on a free loopback port, and the setting that points the game's hosts at it.
    private string Server()
    {
        // Binding to port 0 lets the system pick a free port, and the probe is stopped so that
        // GameServerHost can bind that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = GameServerHost.Start(port);
        string url = "http://127.0.0.1:" + port;
        // Play.Start splits a setting only at its first '=', so everything after GAME_URL_MAP,
        // including the other '=' signs, becomes the variable's value: two host mappings, both to
        // the local server.
        return "GAME_URL_MAP=https://game-api.example=" + url + ",https://203.0.113.10=" + url;
    }

    public void Dispose()
    {
        if (server != null) server.Stop();
    }

    // A returning player whose furthest level is this (0-based, sub-world 0) starts it from home.
    private static void PlayLevel(int level, int coins, params string[] settings)
    {
        // Set before Restart so that the quit saves them and the new start reads them. The
        // settings must be passed again because Play.Start resets GAME_URL_MAP on every start.
        Prefs.unlockedLevel = level;
        CurrencyController.SetBalance(coins);
        Play.Restart(settings);
        Play.Click("Home/PlayButton", 3);
    }

    private static string Picture(string file)
    {
        return Path.Combine(Play.dataDir, "Pictionary", file);
    }

    // The downloads run on pool threads in real time: wait up to 10 s for the files.
    private static bool Downloaded(params string[] files)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // The loop waits for every file to exist with a nonzero length, or for ten seconds of wall
        // time. The final check asks only that the files exist.
        while (!files.All(f => File.Exists(Picture(f)) && new FileInfo(Picture(f)).Length > 0) && clock.Elapsed.TotalSeconds < 10)
        {
            Play.Wait(0.5f);
        }
        return files.All(f => File.Exists(Picture(f)));
    }

    private static string Stored()
    {
        // PlayerPrefs.GetString returns "" when the key is absent, which the tests use as "nothing
        // stored".
        return PlayerPrefs.GetString("persistent_pictionary_list");
    }

    private static Sprite BigPicture()
    {
        return HeadlessPlayer.Find("PictionaryBigImage(Clone)").GetComponent<PictionaryBigImageShowUI>().bigImage.sprite;
    }

    [Fact]
    public void FromLevel5TheNextLevelsPictureWordsAreFetchedAndDownloaded()
    {
        string map = Server();
        Play.Start(true, map);
        PlayLevel(5, 0, map);
        // Reaching level 5 fetches the word list for the next level and stores it as JSON, and
        // both picture sizes then download as the only files in the folder.
        Assert.Contains("\"word\":\"sun\",\"pic_S\":\"sun_s.png\",\"pic_L\":\"sun_l.png\"", Stored());
        Assert.True(Downloaded("sun_s.png", "sun_l.png"));
        Assert.Equal(new[] { "sun_l.png", "sun_s.png" }, Directory.GetFiles(Path.Combine(Play.dataDir, "Pictionary")).Select(Path.GetFileName).OrderBy(f => f));
    }

    [Fact]
    public void WithTheServerDownNothingIsStoredAndTheLevelPlaysOn()
    {
        // Without a mapping, Play.Start points the hosts at port 9, where nothing answers. Nothing
        // is stored or saved, and the level still takes HAT.
        Play.Start();
        PlayLevel(5, 0);
        Assert.Equal("", Stored());
        Assert.False(Directory.Exists(Path.Combine(Play.dataDir, "Pictionary")) && Directory.GetFiles(Path.Combine(Play.dataDir, "Pictionary")).Length > 0);
        Play.Drag("Letter_H", "Letter_A", "Letter_T");
        Assert.Contains("LineWord_0/Cell_0/Letter/LetterText text=\"H\"", Play.Show());
        // A picture whose download fails leaves no file that would count as downloaded.
        new HttpDownload().HttpDownloader(new DownLoaderEnum("http://127.0.0.1:9/pictures/sun_l.png", Path.Combine(Play.dataDir, "Pictionary")));
        Assert.False(File.Exists(Picture("sun_l.png")));
    }

    [Fact]
    public void PrefetchWaitsForLevel5AndSkipsStoredWords()
    {
        string map = Server();
        Play.Start(true, map);
        // A new player on the first level gets nothing stored after two seconds, because the fetch
        // starts only from level 5.
        Play.Wait(2);
        Assert.Equal("", Stored());
        string stored = "[{\"word\":\"sun\",\"pic_S\":\"sun_s.png\",\"pic_L\":\"sun_l.png\"}]";
        // With sun already stored, level 6 leaves the list exactly as written and downloads no sun
        // picture.
        PlayerPrefs.SetString("persistent_pictionary_list", stored);
        PlayLevel(6, 0, map);
        Play.Wait(2);
        Assert.Equal(stored, Stored());
        Assert.False(File.Exists(Picture("sun_l.png")));
    }

    [Fact]
    public void CoinsBuyTheDownloadedPictureFromLevel6AndCloseHidesIt()
    {
        string map = Server();
        Play.Start(true, map);
        PlayLevel(5, 0, map);
        Assert.True(Downloaded("sun_s.png", "sun_l.png"));
        // The pictures downloaded at level 5 are used on level 7. The 60-coin price takes 200 to
        // 140, counts one picture use and records the word, and the big image holds the downloaded
        // bytes.
        PlayLevel(7, 200, map);
        Play.Click("PictionaryCell(Clone)");
        Assert.Contains("Pictionary(Clone)/CoinsButton/Text text=\"60\"", Play.Show());
        Play.Click("Pictionary(Clone)/CoinsButton", 2);
        Assert.Equal(140, CurrencyController.GetBalance());
        Assert.Equal(1, Prefs.levelUsePictureHintNum);
        Assert.Equal(new[] { "sun" }, Prefs.levelPictionaryWords);
        Assert.False(Play.Shown("Pictionary(Clone)"));
        Assert.Equal(File.ReadAllBytes(Picture("sun_l.png")), BigPicture().texture.bytes);
        Play.Click("PictionaryBigImage(Clone)/CloseButton");
        Assert.False(Play.Shown("PictionaryBigImage(Clone)"));
        // A word already bought opens straight into the big image without the price dialog.
        Play.Click("PictionaryCell(Clone)");
        Assert.False(Play.Shown("Pictionary(Clone)"));
        Assert.Equal(File.ReadAllBytes(Picture("sun_l.png")), BigPicture().texture.bytes);
        Play.Click("PictionaryBigImage(Clone)/CloseButton");
        Play.Drag("Letter_R", "Letter_U", "Letter_N");
        Assert.Contains("LineWord_1/Cell_0/Letter/LetterText text=\"R\"", Play.Show());
    }

    [Fact]
    public void WatchOpensTheBundledPictureFreeForTheLevelAndEscapeHidesIt()
    {
        Play.Start();
        // With 0 coins, watching still opens the bundled cat picture, and the balance stays 0.
        // After a restart the same cell goes straight to the big image, so the unlock is saved.
        PlayLevel(2, 0);
        Play.Click("PictionaryCell(Clone)");
        Play.Click("Pictionary(Clone)/WatchButton", 3);
        Assert.Equal(0, CurrencyController.GetBalance());
        Assert.Equal("cat_L", BigPicture().name);
        Play.Key(KeyCode.Escape);
        Assert.False(Play.Shown("PictionaryBigImage(Clone)"));
        Play.Restart();
        Play.Click("Home/PlayButton", 3);
        Play.Click("PictionaryCell(Clone)");
        Assert.False(Play.Shown("Pictionary(Clone)"));
        Assert.Equal("cat_L", BigPicture().name);
    }

    [Fact]
    public void PriceStepsByUseAndTheSpinDiscountWhileItRuns()
    {
        Play.Start();
        PlayLevel(2, 72);
        // Sets the use count, opens the dialog, reads its price and closes it again with Escape,
        // so each call starts from a closed dialog.
        Func<int, string> price = uses =>
        {
            Prefs.levelUsePictureHintNum = uses;
            Play.Click("PictionaryCell(Clone)");
            string text = HeadlessPlayer.Find("Pictionary(Clone)/CoinsButton/Text").GetComponent<UnityEngine.UI.Text>().text;
            Play.Key(KeyCode.Escape);
            return text;
        };
        // Prices step by uses as 60, 120, 180 and stay at 180 from two uses on.
        Assert.Equal(new[] { "60", "120", "180", "180" }, new[] { 0, 1, 2, 5 }.Select(price));
        CPlayerPrefs.SetInt("LastPropDiscount", 40);
        CPlayerPrefs.SetInt("LastPropDiscountTime", 1);
        // A discount stamped two hours ago no longer applies, so one use costs 120. Stamped now,
        // it takes 40 off each 100, giving 72, and 72 coins pay it exactly, leaving 0 and a use
        // count of 2.
        CUtils.SetActionTime("LastPropDiscountTime", CUtils.GetCurrentTime() - 2 * 3600);
        Assert.Equal("120", price(1));
        CUtils.SetActionTime("LastPropDiscountTime", CUtils.GetCurrentTime());
        Assert.Equal("72", price(1));
        Play.Click("PictionaryCell(Clone)");
        Play.Click("Pictionary(Clone)/CoinsButton", 2);
        Assert.Equal(0, CurrencyController.GetBalance());
        Assert.Equal(2, Prefs.levelUsePictureHintNum);
        Assert.True(Play.Shown("PictionaryBigImage(Clone)"));
    }

    [Fact]
    public void EachSceneLoadStoresTheRemoteSettings()
    {
        string map = Server();
        Play.Start(true, map);
        Prefs.unlockedLevel = 1;
        Play.Restart(map);
        // The home scene's load stores all six settings. After they are deleted, loading the game
        // scene stores them again.
        string[] keys = { "ba", "ia", "ra", "bi", "ii", "ri" };
        Assert.Equal(new[] { "banner-android", "interstitial-android", "reward-android", "banner-ios", "interstitial-ios", "reward-ios" }, keys.Select(PlayerPrefs.GetString));
        Array.ForEach(keys, PlayerPrefs.DeleteKey);
        Play.Click("Home/PlayButton", 2);
        Assert.Equal("banner-android", PlayerPrefs.GetString("ba"));
        Assert.Equal("reward-ios", PlayerPrefs.GetString("ri"));
    }
}
