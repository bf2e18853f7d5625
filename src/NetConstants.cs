/*
 * Server base addresses and PlayerPrefs key names as compile-time constants. BaseReq chooses
 * between server_test_url and COMMON_HOST and appends an action to it, which is why both of those
 * end in '/'.
 */
using UnityEngine;

public class NetConstants
{
	//测试服务器
	public const string server_test_url = "http://203.0.113.10:8080/BOSS_COM_CBP/wg/";
	// 正式服务器
	public const string SERVER_URL = "https://social-api.example/service";
	public const string COMMON_HOST = "https://game-api.example/BOSS_COM_CBP/wg/";
	//看图猜字地址
	public const string PATH_UPLOAD_IMAGE_HOST = "http://image-api.example/BOSS_CS_JFIMAGE/image/";
	//命名  prefs_key_计算机代码
	public const string PREF_KEY_POSTCARD_VERSION = "pref_key_postcard_version"; //保存每次启动游戏图片数据的版本

	//保存当前的数据
	public const string PREF_KEY_POSTCARD_OLDVERSION = "pref_key_postcard_oldversion"; //保存每次图片数据的版本
	public const string PREF_KEY_POSTCARD_LIST = "pref_key_postcard_list_version"; //保存图片时候存储的数据地址列表
	public const string PREF_KEY_POSTCARD_PREURL = "pref_key_postcard_preurl"; //保存图片时候存储的数据地址
}
