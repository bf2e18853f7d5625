/*
 * ScriptableObject holding mask object paths, touchable object paths and a guide type.
 */
using UnityEngine;

public class GuideConfig : ScriptableObject
{
	//需要遮罩的对象路径
	private string[] maskGameObjectPaths;

	//需要响应点击的对象
	private string[] touchObjectPath;

	//引导行为
	private GuideType guideType;
}
