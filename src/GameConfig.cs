/*
 * Serializable settings groups edited in the Unity Inspector. GameConfig holds ad periods, store
 * and page identifiers, a Facebook feature switch and font sizes, and it nests Admob's
 * per-platform ad unit strings.
 */
using System;
using UnityEngine;


[Serializable]
public class GameConfig
{
    public Admob admob;

    /// <summary>
    /// An empty Header still draws a gap that separates field groups in the Inspector.
    /// </summary>
    [Header("")]
    public int adPeriod;
    public int rewardedVideoPeriod;
    public int rewardedVideoAmount;
    public string androidPackageID;
    public string iosAppID;
    public string macAppID;
    public string facebookPageID;
    public bool enableFacebookFeatures;

    [Header("")]
    public int fontSizeInDiskSelectLevel;
    public int fontSizeInDiskMainScene;
    public int fontSizeInCellMainScene;

}

[Serializable]
public class Admob {
    [Header("Interstitial")]
    public string androidInterstitial;
    public string iosInterstitial;
    [Header("Banner")]
    public string androidBanner;
    public string iosBanner;
    [Header("RewardedVideo")]
    public string androidRewarded;
    public string iosRewarded;
}
