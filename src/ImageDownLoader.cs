/*
 * A request listener whose success and error handlers both do nothing.
 */
using UnityEngine;
using Bravivio;

/// <summary>
/// 下载图片到本地
/// </summary>
public class ImageDownLoader : IBaseRequestListener {
	
	public void OnRequestError (object obj, string errorCode, string msg)
	{
	}

	public void OnRequestSuccess (object obj)
	{
	}
}
