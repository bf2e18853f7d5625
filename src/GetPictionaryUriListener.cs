/*
 * Handles the picture-list reply. When the reply holds entries, PictionaryManager records them in
 * saved data and then queues their file downloads using the reply's preUrl. Errors are only
 * logged.
 */
using Bravivio;
using UnityEngine;


public class GetPictionaryUriListener : IBaseRequestListener
{
	private  IRequestListener listener;

	public GetPictionaryUriListener ()
	{
	}
	public GetPictionaryUriListener(IRequestListener listener)
	{
		this.listener=listener;
	}

	public void OnRequestSuccess (object loadResp)
	{
		PictionaryResp mData = loadResp as PictionaryResp;
		Debug.Log ("GetPictionaryUriListener: GetPictionaryUriListener \n" + mData);

		if (mData.pictionary != null && mData.pictionary.Count > 0) {
			// Records are saved before their files exist, so lookups check that both files are
			// present.
			QSingleton<PictionaryManager>.Instance ().AddNewAnswers (mData.pictionary);
			QSingleton<PictionaryManager>.Instance ().StartDownloadPng (mData.pictionary, mData.preUrl);
		}
	}

	public void OnRequestError (object obj, string errorCode, string msg)
	{
		Debug.Log ("GetPictionaryUriListener: Get Server Image list Information error.\n" +
		"error: " + errorCode + "\n" +
		"msg: " + msg);
	}

}
