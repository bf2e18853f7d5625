/*
 * Decides whether a level gets its one-time guide and drives the guide that is running. A level is
 * named "world-subworld-level". It needs a guide when that name is in the butterfly/coin list and
 * is not yet in the "guided_keys" preference. TryGuide creates the guide through the factory,
 * keeps it in one static field and runs it. GuideNext and CompleteGuideDirectly then advance it or
 * finish it, clearing the reference and isGuideAndCanShowLine.
 */
using UnityEngine;

public class GuideControler
{
	/// <summary>
	/// The one running guide; it is set by TryGuide and nulled when the guide completes, so later
	/// calls do not reach a destroyed object.
	/// </summary>
	private static GuideBehaviour guideBehaviour;

	/// <summary>
	/// 关卡信息
	/// </summary>
	private GameLevel gameLevel;


	/// <summary>
	/// 需要引导的关卡条件格式o0-o0-o0
	/// </summary>
	public const string GUIDE_CONDITION_TEST = "0-0-0";

	public const string ButterFly = "0-200-1";
	public const string Coin = "0-300-1";

	public const string hintAndShuffle = "0-0-1";
	public const string bonusWord = "0-100-1";

	private GuideScenesType mGuideType;

	#region 判断是否需要引导的相关函数

	/// <summary>
	/// 判断是否需要引导
	/// </summary>
	/// <returns></returns>
	public static bool NeedGuide(int currentWorld, int currentSubWorld, int currentLevel)
	{
		string fullName = GetLevelFullName(currentWorld, currentSubWorld, currentLevel);

		bool guided = IsGuided(fullName);
		bool levelAvaliable = IsLevelAvaliable(fullName);

		return !guided && levelAvaliable;
	}


	// 总控的引导入口
	public static bool TryGuide(int currentWorld, int currentSubWorld, int currentLevel, int lineIndex = 0)
	{
		if (NeedGuide(currentWorld, currentSubWorld, currentLevel))
		{
			// Returns true while another guide runs, so the caller acts as if a guide is active
			// without a second one being created.
			if (GameData.Instance().isInGuide)
			{
				return true;
			}
			guideBehaviour = GuideMonoBehaviourFactory.CreateGuideBehaviour(GetLevelFullName(currentWorld, currentSubWorld, currentLevel), lineIndex);

			// The factory returns null, for example when MainController is missing: no guide runs.
			if (guideBehaviour == null)
			{
				return false;
			}
			guideBehaviour.ExcuteGuide();

			return true;
		}

		return false;
	}

	/// <summary>
	/// 直接完成引导
	/// </summary>
	public static void CompleteGuideDirectly()
	{
		if (guideBehaviour != null)
		{
			guideBehaviour.OnGuideComplete();
			// Nulled after completion, because OnGuideComplete may destroy the object.
			guideBehaviour = null;
		}
		GameData.Instance().isGuideAndCanShowLine = false;
	}

	public static void GuideNext()
	{
		if (guideBehaviour != null)
		{
			// A guide with more steps handles its own delay; otherwise it completes and is
			// released here.
			if (guideBehaviour.HaveNextStep())
			{
				guideBehaviour.DelayNext();
			}
			else
			{
				guideBehaviour.OnGuideComplete();
				guideBehaviour = null;
				GameData.Instance().isGuideAndCanShowLine = false;
			}
		}
		else
		{
			GameData.Instance().isGuideAndCanShowLine = false;
		}
	}

	#endregion

	private static string GetLevelFullName(int currentWorld, int currentSubWorld, int currentLevel)
	{
		// E.g. (0, 200, 1) gives "0-200-1", the butterfly key.
		return currentWorld + "-" + currentSubWorld + "-" + currentLevel;
	}

	//相关关卡
	private static string[] avaliabledConditions = new string[] {
	   ButterFly,
        Coin
	};
	/// <summary>
	/// 判断是否需要引导
	/// </summary>
	/// <returns></returns>
	public static bool NeedGuide(string key)
	{
		// Checks only the recorded keys, not the list of levels.
		return !IsGuided(key);
	}

	/// <summary>
	/// 判断修改级是否有需要引导的特殊情况
	/// </summary>
	/// <param name="levelFullName"></param>
	/// <returns></returns>
	private static bool IsLevelAvaliable(string levelFullName)
	{
		string[] avaliabledWorldData = avaliabledConditions;

		foreach (string avaliabledData in avaliabledWorldData)
		{
			if (avaliabledData.Equals(levelFullName))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 判断游戏关卡是否已经经过了引导
	/// </summary>
	/// <returns></returns>
	private static bool IsGuided(string key)
	{
		string guidedString = CPlayerPrefs.GetString("guided_keys", string.Empty);

		// Substring match over keys joined with no separator.
		if (!string.IsNullOrEmpty(guidedString) && guidedString.Contains(key))
		{
			return true;
		}

		return false;
	}
}
