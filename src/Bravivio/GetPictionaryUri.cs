/*
 * Data types for the HTTP API. A request carries an action path that NetRequestManager joins to a
 * base address. A response is read from JSON and judged by resultCode, where "200" means success.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace Bravivio
{
	[System.Serializable]
	public class BaseReq
	{
		protected string action;
		protected string url = NetConstants.server_test_url;

		/// <summary>
		/// The url set by the field initializer is always replaced here: the test address when
		/// ApplicationConfig.AdDebugEnable is set, COMMON_HOST otherwise.
		/// </summary>
		public BaseReq (string action)
		{
			this.action = action;
			if (ApplicationConfig.AdDebugEnable) {
				url = NetConstants.server_test_url;
			} else {
				url = NetConstants.COMMON_HOST;
			}
		}

		public string getRealUrl ()
		{
			// Plain concatenation, so the base address must end in '/' for an action such as
			// 'pictionary.do' to form a path segment.
			return url + action;
		}

		public string getAction ()
		{
			return action;
		}
	}
}


public class BaseUploadReq : Bravivio.BaseReq
{
	private byte[] uploadData;
	private Dictionary<string, string> paramMap;

	public BaseUploadReq (string action, byte[] uploadData) : base (action)
	{
		this.uploadData = uploadData;
	}

	public byte[] getUploadData ()
	{
		return uploadData;
	}

	public Dictionary<string, string> getParams ()
	{
		return paramMap;
	}
}

public class PictionaryReq : Bravivio.BaseReq
{
	public string protocol;
	public List<string> wordList;

	public PictionaryReq (List<string> wordstrList) : base ("pictionary.do")
	{
		protocol = "1.0";
		this.wordList = wordstrList;
	}

	public PictionaryReq () : base ("pictionary.do")
	{
		
	}
}

[System.Serializable]
public class BaseResp
{
	public string resultCode;
	public string resultDesc;

	public BaseResp ()
	{
	}
}

public class PictionaryResp : BaseResp
{
	/// <summary>
	/// Prefix joined to each record's pic_L and pic_S to form the download URLs.
	/// </summary>
	public string preUrl;
	public List<Pictionary> pictionary;

	public PictionaryResp ()
	{
	}

	public PictionaryResp (List<Pictionary> list)
	{
		// Builds a response already marked as successful.
		this.resultCode = "200";
		this.resultDesc = "看图猜字图片下载地址列表返回成功";
		pictionary = list;
	}
}
