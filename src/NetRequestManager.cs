/*
 * Runs HTTP requests as coroutines on a MonoBehaviour singleton that persists across scenes. A
 * request object is sent as UTF-8 JSON by POST, and its reply must carry resultCode "200" before
 * it is deserialized into the given response type. The listener then gets either OnRequestSuccess
 * with that object or OnRequestError with a code and a message, where transport errors and
 * timeouts use "-1". Upload paths send raw JPEG bytes or a form, and the image loaders turn a URL
 * into a Texture2D or a UI sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using UnityEngine.UI;

public class NetRequestManager : MonoBehaviour
{
	private static NetRequestManager _instance;
	/// <summary>
	/// In seconds; RequestData compares it with the summed Time.deltaTime.
	/// </summary>
	public const float DefaultTimeout = 30.0f;
	public static string APP_ID = "10003";
	public static string APP_VERSION = "1.0.1";
	public static string UNITY_TEST_DEVICEID = "test1007";

	private static bool initialized = false;

	/// <summary>
	/// The first instance becomes the singleton and survives scene loads. initialized is shared, so
	/// a later copy stays with its own scene.
	/// </summary>
	private void Awake ()
	{
		if (!initialized) {
			_instance = this;
			DontDestroyOnLoad (_instance);
			initialized = true;
		}
	}

	public static NetRequestManager GetInstance ()
	{
		// Falls back to a scene search when no instance has woken yet; that search returns null if
		// none exists.
		return _instance ?? FindObjectOfType<NetRequestManager> ();
	}

	public static void Discard ()
	{
		_instance = null;
	}

	public void RequestNetData (Bravivio.BaseReq request, System.Type typeOfT, IBaseRequestListener callback)
	{
		// LitJson writes the request's public fields, such as protocol and wordList for
		// PictionaryReq, as the body.
		string body = JsonMapper.ToJson (request);
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes (body);
		Debug.Log ("request:" + request.getAction () + " body = " + body);
		// getHeader returns null, so RequestData uses the constructor without headers. The
		// coroutine runs on the singleton, which need not be this object.
		GetInstance ().StartCoroutine (RequestData (request, bytes, getHeader (), typeOfT, callback));
	}

	public static void UploadNetData (BaseUploadReq request, System.Type typeOfT, IRequestListener callback)
	{
		GetInstance ().StartCoroutine (UploadData (request, getHeader (), typeOfT, callback));
	}

	private static IEnumerator UploadData (BaseUploadReq request, Dictionary<string, string> headers, System.Type typeOfT, IRequestListener callback)
	{
		string url = request.getRealUrl ();
		byte[] bytes = request.getUploadData ();
		Debug.Log ("url = " + url);
		Debug.Log ("bytes = " + bytes);
		if (headers == null) {
			headers = new Dictionary<string, string> ();
		}
		// Add throws if a caller-supplied map already holds Content-Type; with getHeader's null a
		// fresh map is made above.
		headers.Add ("Content-Type", "image/jpeg");
		using WWW www = new WWW (url, bytes, headers);
		yield return www;

		//下载成功。。反射。
		if (string.IsNullOrEmpty (www.error)) {
			string data = System.Text.Encoding.UTF8.GetString (www.bytes);
			Debug.Log (typeOfT + " Data = " + data);
			HandleResponse (request, data, typeOfT, callback);
		} else if (callback != null) {
			callback.OnRequestError (request, "-1", www.error);
		}
	}

	private static IEnumerator UploadFormData (BaseUploadReq request, System.Type typeOfT, IRequestListener callback)
	{
		string url = request.getRealUrl ();
		byte[] bytes = request.getUploadData ();
		Debug.Log ("url = " + url);
		Debug.Log ("bytes = " + bytes);

		WWWForm form = new WWWForm ();
		//添加post表单
		Dictionary<string, string> paramMap = request.getParams ();
		// Each parameter becomes a plain form field placed ahead of the image.
		foreach (KeyValuePair<string, string> kvp in paramMap) {
			form.AddField (kvp.Key, kvp.Value);
		}
		//添加图像二进制
		if (bytes != null) {
			// The picture goes into a binary part named "file", with a fileName field that is also
			// set to "file".
			form.AddField ("fileName", "file");
			form.AddBinaryData ("file", bytes);
		}

		using WWW www = new WWW (url, form);
		yield return www;

		//下载成功。。反射。
		if (string.IsNullOrEmpty (www.error)) {
			string data = System.Text.Encoding.UTF8.GetString (www.bytes);
			Debug.Log (typeOfT + " Data = " + data);
			HandleResponse (request, data, typeOfT, callback);
		} else if (callback != null) {
			callback.OnRequestError (request, "-1", www.error);
		}
	}

	private IEnumerator RequestData (Bravivio.BaseReq request, byte[] bytes, Dictionary<string, string> headers, System.Type typeOfT, IBaseRequestListener callback)
	{
		string url = request.getRealUrl ();
		Debug.Log ("url = " + url);
		WWW www;
		if (headers == null) {
			www = new WWW (url, bytes);
		} else {
			www = new WWW (url, bytes, headers);
		}


		// Waits for one frame end before polling, then checks isDone once per frame.
		yield return new WaitForEndOfFrame ();

		float curTime = 0;
		bool timeOut = false;
		// 超时处理
		while (www != null && !www.isDone) {
			// A timeout needs both more than 30 s and no progress at all. For example, at 31 s
			// with progress 0 the error fires, while at 31 s with progress 0.1 the loop keeps
			// waiting until the transfer is done.
			if (curTime > DefaultTimeout && www.progress <= 0) {
				timeOut = true;
				Debug.LogWarning ("NetRequest Timeout!!!!");
				if (callback != null) {
					callback.OnRequestError (request, "-1", "请求超时！！！");
				}
				// After a timeout the request is abandoned, and disposed below; no success callback
				// runs.
				break;
			}
			yield return new WaitForEndOfFrame ();
			curTime += Time.deltaTime;
		}

		if (!timeOut) {
			if (string.IsNullOrEmpty (www.error)) {
				string data = System.Text.Encoding.UTF8.GetString (www.bytes);

				//解析resultCode; a body that is no response (not JSON, or empty) is an error
				BaseResp mBaseResp = null;
				try {
					mBaseResp = JsonMapper.ToObject<BaseResp> (www.text);
				} catch (JsonException) {
				}
				Debug.Log (typeOfT + " Data = " + data);
				// Only resultCode "200" reaches HandleResponse, which parses the same text again
				// into typeOfT.
				if (mBaseResp != null && mBaseResp.resultCode == "200") {
				     HandleResponse (request, data, typeOfT, callback);				
				}				
				else if (callback != null) {
					// With no parsed response, the code is "-1" and the raw body serves as the
					// message.
					callback.OnRequestError (request, mBaseResp != null ? mBaseResp.resultCode : "-1", mBaseResp != null ? mBaseResp.resultDesc : data);
				}
			}  else if (callback != null) {
				callback.OnRequestError (request, "-1", www.error);
			}
		}
		// Runs on every path, the timeout included, because www stays non-null after the break.
		www.Dispose ();
	}

	public static void ImageLoad (string url, GameObject gameObj, IBaseRequestListener callback)
	{
		GetInstance ().StartCoroutine (ImageLoadEnumerator (url, gameObj, callback));
	}

	//传texture
	public static void TextureLoad (string url, IBaseRequestListener callback)
	{
		GetInstance ().StartCoroutine (TextureLoadEnumerator (url, callback));
	}

	private static IEnumerator TextureLoadEnumerator (string url, IBaseRequestListener callback)
	{
		Debug.Log ("ImageLoad url =" + url);
		WWW www = new WWW (url);
		yield return www;

		// LoadImageIntoTexture resizes the 1x1 placeholder to the image. On success the texture
		// goes to the listener and is not destroyed here; on error it is destroyed.
		Texture2D texture = new Texture2D (1, 1);
		www.LoadImageIntoTexture (texture);
		if (www.error == null && texture != null) {
			if (callback != null) {
				callback.OnRequestSuccess (texture);
			}
		} else if (callback != null) {
			// The error callback receives the URL as its request object.
			callback.OnRequestError (url, "-1", www.error);
		}
		if (www.error != null) {
			Destroy (texture);
		}
		www.Dispose ();
	}

	private static IEnumerator ImageLoadEnumerator (string url, GameObject obj, IBaseRequestListener callback)
	{
		Debug.Log ("ImageLoad url =" + url);
		WWW www = new WWW (url);
		yield return www;

		Texture2D texture = new Texture2D (1, 1);
		www.LoadImageIntoTexture (texture);
		if (www.error == null && texture != null) {
			if (obj != null) {
				// The sprite covers the whole texture with a centre pivot, and obj must carry an
				// Image component.
				Sprite sprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), Vector2.one / 2);
				obj.GetComponent<Image> ().sprite = sprite;
			}
			if (callback != null) {
				callback.OnRequestSuccess (texture);
			}
		} else if (callback != null) {
			callback.OnRequestError (url, "-1", www.error);
		}
		if (www.error != null) {
			Destroy (texture);
		}
		www.Dispose ();
	}

	private static void HandleResponse (Bravivio.BaseReq request, string responseData, System.Type typeOfT, IBaseRequestListener callback)
	{
		// The result must derive from BaseResp; otherwise only an error is logged and neither
		// callback runs.
		object result = JsonMapper.ToObject (responseData, typeOfT);
		BaseResp mResp = result as BaseResp;
		if (mResp != null) {
			if (mResp.resultCode == "200") {
				if (callback != null) {
					callback.OnRequestSuccess (result);
				}
			} else {
				if (callback != null) {
					callback.OnRequestError (request, mResp.resultCode, mResp.resultDesc);
				}
			}
		} else {
			Debug.LogError ("resp is not the type of " + typeOfT);
		}
	}

	private static Dictionary<string, string> getHeader ()
	{
		// No extra headers are sent, and the callers handle the null.
		return null;
	}

}
