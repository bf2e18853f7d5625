/*
 * Builds analytics event names for ad show and click events. Each name joins a readable placement
 * name, a readable ad type and the ad source. The placement name is looked up from the numeric
 * place id, which the caller passes as a string. GetAppsFlyerAction also inserts the unit id in
 * angle brackets.
 */
using UnityEngine;
using AdPlatform.strategy;


public class AdAnalyticsUtils {

	public const string COMMON_MULTIPLE = "{0} multiple";

	public static string CHALLENGE = "Challenge";
	public static string CHALLENGE_OUT_OF_MOVE = "ChallengeOutOfMoves";
	public static string PICTURE = "Picture";
	public static string GIFT = "Gift";

	public static string GetAdAction(bool isShow, string adplaceid, string placeName, int adType, string adSource) 
	{
		string format = isShow ? "WG_{0}_{1}_{2}_Show" : "WG_{0}_{1}_{2}_Click";
		// int.Parse throws on a non-numeric id. For example, a shown ad with id "3", a banner type
		// and source "AM" yields "WG_InGame_Banner_AM_Show".
		return string.Format(format, GetAdPlaceName(int.Parse(adplaceid), placeName), GetAdType(adType), adSource);
	}

	public static string GetAppsFlyerAction(bool isShow, string adplaceid, string placeName, int adType, string unitId, string adSource) 
	{
		string format = isShow ? "WG_{0}_{1}_<{2}>_{3}_Show" : "WG_{0}_{1}_<{2}>_{3}_Click";
		return string.Format(format, GetAdPlaceName(int.Parse(adplaceid), placeName), GetAdType(adType), unitId, adSource);
	}

	private static string GetAdPlaceName(int adplaceId, string placeName)
	{
		switch (adplaceId)
		{
			case 1: return "StartPage";
			case 2: return "EndGame";
			case 3: return "InGame";
			case 4: return "GetCoinsReward";
			// Only places 5 and 6 let a non-null caller-supplied name replace the default; every
			// other id ignores placeName.
			case 5: return (placeName != null) ? placeName : "DoubleReward";
			case 6: return (placeName != null) ? placeName : "NewUserReward";
			case 7: return "LevelComplete";
			case 8: return "LuckySpin";
			// An unmapped id still yields a name, so id 9 gives "UnknowPalce_9".
			default: 						 return "UnknowPalce_" + adplaceId;
		}
	}

	private static string GetAdType(int adType)
	{
		switch (adType)
		{
			case AdType.TYPE_BANNER:  return "Banner";
			case AdType.TYPE_INTERSTITIAL:  return "Interstitial";
			case AdType.TYPE_REWARD_VIDEO:  return "Video";
			default:
				return "Other";
		}
	}
}
