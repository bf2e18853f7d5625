using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class CUtils
{
    private const string androidPackage = "com.ralmevio.word";
    private const string feedbackEmail = "support@example.com";
    private const string versionName = "1.0";

    private static readonly DateTime epoch = new DateTime(1970, 1, 1);

    public static void LoadScene(Const.SceneIndex scene, bool b = false, Action onLoaded = null)
    {
        SceneManager.LoadScene((int)scene);
        if (onLoaded != null)
        {
            onLoaded();
        }
    }

    /// <summary>
    /// A new player: nothing past the very first level is unlocked yet.
    /// </summary>
    public static bool isFirstLevelNotLock()
    {
        return Prefs.unlockedWorld == 0 && Prefs.unlockedSubWorld == 0 && Prefs.unlockedLevel == 0;
    }

    /// <summary>
    /// The last level is world 1, sub-world 4, level 17 (Utils clamps every higher world to it);
    /// finishing it moves the unlock point to world 2.
    /// </summary>
    public static bool isUserCompleteAllLevel()
    {
        return Prefs.unlockedWorld > 1;
    }

    public static bool IsAdsRemoved()
    {
        return CPlayerPrefs.GetBool("remove_ads", false);
    }

    public static void SetRemoveAds(bool removed)
    {
        CPlayerPrefs.SetBool("remove_ads", removed);
    }

    public static bool IsGameRated()
    {
        return CPlayerPrefs.GetBool("rate_game", false);
    }

    public static void RateGame(bool b)
    {
        Application.OpenURL("market://details?id=" + androidPackage);
        CPlayerPrefs.SetBool("rate_game", true);
    }

    public static void FeedBack()
    {
        AndroidMethodsUtils.FeedBackEmail(feedbackEmail, versionName);
    }

    /// <summary>
    /// Splits a separated list, e.g. "cat|dog" gives [cat, dog]; an empty string gives an empty list.
    /// </summary>
    public static List<T> BuildListFromString<T>(string s, char sep)
    {
        List<T> list = new List<T>();
        if (string.IsNullOrEmpty(s))
        {
            return list;
        }
        foreach (string item in s.Split(sep))
        {
            list.Add((T)Convert.ChangeType(item, typeof(T), CultureInfo.InvariantCulture));
        }
        return list;
    }

    public static List<string> Sort(List<string> words)
    {
        return words == null ? null : words.OrderBy(w => w.Length).ToList();
    }

    public static double GetActionTime(string key)
    {
        double time;
        return double.TryParse(CPlayerPrefs.GetString("action_time_" + key), NumberStyles.Float, CultureInfo.InvariantCulture, out time) ? time : 0;
    }

    public static void SetActionTime(string key, double time)
    {
        CPlayerPrefs.SetString("action_time_" + key, time.ToString("R", CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Seconds since 1970-01-01 on the local clock.
    /// </summary>
    public static double GetCurrentTime()
    {
        return (DateTime.Now - epoch).TotalSeconds;
    }

    public static DateTime GetDateTime(double time)
    {
        return epoch.AddSeconds(time);
    }

    public static double GetCurrentTimeInDays()
    {
        return (DateTime.Now - epoch).TotalDays;
    }

    /// <summary>
    /// The control point of a curve from `from` to `to`: the midpoint pushed sideways by offset
    /// times the distance.
    /// </summary>
    public static Vector3 GetMiddlePoint(Vector3 from, Vector3 to, float offset)
    {
        float dx = to.x - from.x;
        float dy = to.y - from.y;
        return new Vector3((from.x + to.x) / 2 - dy * offset, (from.y + to.y) / 2 + dx * offset, (from.z + to.z) / 2);
    }
}
