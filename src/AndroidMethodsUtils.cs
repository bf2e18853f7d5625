/*
 * Bridges Unity code to static methods of one Java helper class and to android.os.Build fields
 * through JNI wrappers. The helper class handle is created on first use and cached in a static
 * field. Each Build lookup opens its own AndroidJavaClass, which the using declaration disposes
 * when the method ends. Most calls return at once, or return an empty string, when not running on
 * Android, since these Java classes exist only there.
 */
using UnityEngine;
using EventCenters;
using System;

/// <summary>
/// 类用来调用 java端提供的库方法
/// </summary>
public class AndroidMethodsUtils
{
	private static string javaClassName = "com.ralmevio.word.androidproject.AndroidMethodUtils";
	public static AndroidJavaClass _instance = null;
	/// <summary>
	/// After the first call, every call returns the same cached handle.
	/// </summary>
	public static AndroidJavaClass GetInstance()
	{
		if (_instance == null)
		{
			_instance = new AndroidJavaClass (javaClassName);
		}

		return _instance;
	}

	public static void FeedBackEmail(string emailAddress, string versionName)
	{
		if (Application.platform != RuntimePlatform.Android)
			return;

		using AndroidJavaClass jc = new AndroidJavaClass("android.os.Build");

		// These two Build strings go into the mail subject beside versionName.
		string display = jc.GetStatic<string>("DISPLAY");
		string deviceModel = jc.GetStatic<string>("MODEL");
		string mailTitle = "Feedback for Word Go (Version: " + versionName + ", Build: " + display + ", Phone Model: " + deviceModel + ")";
		string mailTextHint = "Please\u00A0describe\u00A0your problem as detailed as possible, and we will try to fix it as fast as we can. Thank you for your feedback!";
		string noEmailAccount = "Your mobile Email is unavailable. Please install an Email client.";
		GetInstance().CallStatic("OpenFeedbackPage", emailAddress, mailTitle, versionName, mailTextHint, noEmailAccount);

	}

	/// <summary>
	/// Reads a static field of android.os.Build, or of its nested class when innerClass is given;
	/// JNI names nested classes with a dollar sign, so innerClass "VERSION" and name "SDK_INT" read
	/// Build$VERSION.SDK_INT.
	/// </summary>
	public static T GetBuildConfingValue<T>(string name, string innerClass = null)
	{
		using AndroidJavaClass jc = new AndroidJavaClass("android.os.Build" + (innerClass == null ? string.Empty : "$" + innerClass));

		return jc.GetStatic<T>(name);
	}

	public static void CallQuit()
	{
		GetInstance().CallStatic("Quit");
	}

	public static  string GetLastNotificatinShowTime(int id)
	{
		if (Application.platform != RuntimePlatform.Android)
			return string.Empty;	

		return GetInstance().CallStatic<string>("LastShowNotificationTime", id);
	}

	public static  string GetLastNotificatinClickTime(int id)
	{
		if (Application.platform != RuntimePlatform.Android)
			return string.Empty;	

		return GetInstance().CallStatic<string>("LastShowNotificationClickedTime", id);
	}

	public static void SetLastNotificationShowTime(int id)
	{
		if (Application.platform != RuntimePlatform.Android)
			return;

		GetInstance().CallStatic("SetLastShowNotifcationTime", id, 0L);
	}

	public static void SetLastShowNotificationClickedTime(int id)
	{
		if (Application.platform != RuntimePlatform.Android)
			return;

		GetInstance().CallStatic("SetLastNotificationClickTime", id, 0L);
	}
		
	/// <summary>
	/// Sets the time.
	/// </summary>
	/// <param name="id">the notification id</param>
	/// <param name="type">the kind of time to set</param>
	public static void SetTime(int id, int type)
	{
		if (Application.platform != RuntimePlatform.Android)
			return;

		GetInstance().CallStatic("StartServiceForSetTime", id, type);
	}


}
