/*
 * Manages pictures for picture-guessing words. Before play it gathers the words of the two levels
 * after the highest one reached, drops those already recorded and asks the server for the rest.
 * The reply's records are appended to a JSON list in PlayerPrefs, and their large and small files
 * are downloaded on pool threads into the Pictionary folder under persistentDataPath. Lookups
 * ignore case and count a word as having pictures only when both of its files exist, or, in
 * IsWordHasPictures, when the bundled LocalPictionaryInfo lists it.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System;

/// <summary>
/// 看图猜字管理类。。
/// 逻辑：
/// 一：每次点击看图猜字的时候，就请求服务器。。如果有新的，就会下载新的。。
/// 二：每次请求的时候，就把 预制的图片的名字存起来。。
/// </summary>
public class PictionaryManager : QSingleton<PictionaryManager>,IBaseRequestListener
{
	/// <summary>
	/// The PlayerPrefs key holding the downloaded records as a JSON array of Pictionary.
	/// </summary>
	private const string persistentKey = "persistent_pictionary_list";

	/// <summary>
	/// 本地sprite对应的图片名称。。格式：string#float#float
	/// </summary>
	private List<Pictionary> mLocalPictionaryList;
	/// <summary>
	/// The bundled picture list, loaded once on first use by GetPreInfo.
	/// </summary>
	private LocalPictionaryInfo mInfo;

	public string mHintClickedWord = string.Empty;

	#region IMono
	private PictionaryManager ()
	{
	}

	public override void OnSingletonInit ()
	{
		
	}
	#endregion

	#region 预请求
	//预请求图片
	public void StartPreRequestForPictionary ()
	{
		List<string> mWordList = GetNeedDownLoadPicWords ();

		List<string> mDeleteWordList = new List<string> ();

		if (mWordList != null && mWordList.Count > 0) {
			List<Pictionary> mDownLoadedPicList = GetPersistentPictionaryInfo ();
			if (mDownLoadedPicList != null && mDownLoadedPicList.Count > 0) {
				for (int i = 0; i < mDownLoadedPicList.Count; i++) {
					for (int j = 0; j < mWordList.Count; j++) {
						// A stored word is collected when a level word's lowercase form equals it,
						// and it is then removed from the request by exact match. For example,
						// level words 'cat' and 'dog' with 'cat' stored leave only 'dog' to
						// request.
						if (mWordList [j].ToLower ().Equals (mDownLoadedPicList [i].word)) {
							mDeleteWordList.Add (mDownLoadedPicList [i].word);
						}
					}
				}
			}
			if (mDeleteWordList != null && mDeleteWordList.Count > 0) {
				for (int i = 0; i < mDeleteWordList.Count; i++) {
					if (mWordList.Contains (mDeleteWordList [i])) {
						mWordList.Remove (mDeleteWordList [i]);
					}
				}
			}
			if (mWordList != null && mWordList.Count > 0) {
				Debug.Log ("看图猜字：每一关都去请求看有没有配置的图片，此时请求" + mWordList.Count + "个单词！");
				GetPiction (mWordList);
			}
		} else {
			Debug.Log ("看图猜字：每一关都去请求看有没有配置的图片，此时发现本次请求没有预制的单词，不请求");
		}

	}




	//获取看图猜字需要预请求的单词的List
	public List<string> GetNeedDownLoadPicWords ()
	{
		int highestLevel = Bravivio.Utils.GetHighestLevel ();

		// Below level 5 no words are gathered, so StartPreRequestForPictionary requests nothing.
		if (highestLevel < 5) {
			return null;
		}
		// Looks two levels past the highest reached; for example, highest level 7 gives levels 8
		// and 9.
		List<GameLevel> gameLevel = GetNextLevel (2);
		if (gameLevel != null && gameLevel.Count > 0) {
			List<string> mWordsList = new List<string> ();
			foreach (GameLevel gl in gameLevel) {
				// Each level lists its picture words in pictionaryWords, separated by '|'.
				List<string> words = CUtils.BuildListFromString<string> (gl.pictionaryWords, '|');
				mWordsList.AddRange (words);

			}
			return mWordsList;
		} else {
			Debug.Log ("看图猜字：没有获取到单词列表， 最高关卡是：" + highestLevel);
			return null;
		}
	}


	private List<GameLevel> GetNextLevel (int NextlevelCount)
	{
		List<GameLevel> nextGameLevel = new List<GameLevel> ();
		int highestLevel = Bravivio.Utils.GetHighestLevel ();
		for (int i = 1; i <= NextlevelCount; i++) {
			// Turns the 1-based overall level number into a world, a subworld and an index within
			// the subworld for Bravivio.Utils.Load.
			int[] mLevelIndex = GetLevelIndex (highestLevel + i);
			Debug.Log ("看图猜字：GetLevelIndex  world= " + mLevelIndex [0] + "   subWorld=" + mLevelIndex [1] + "  level=" + mLevelIndex [2]);
			GameLevel gl = Bravivio.Utils.Load (mLevelIndex [0], mLevelIndex [1], mLevelIndex [2]);
			nextGameLevel.Add (gl);
		}
		return nextGameLevel;
	}

	/// <summary>
	/// Counts levels from 1 across worlds 0 and 1 and their subworlds, and records the position
	/// whose count equals levelNumber. It stops after the subworld in which the count passes
	/// levelNumber + 2. If each subworld held 12 levels, 14 would give {0, 1, 1}. A number that is
	/// never reached returns {0, 0, 0}.
	/// </summary>
	public int[] GetLevelIndex (int levelNumber)
	{
		int i = 1;
		int pos_world = 0;
		int pos_subworld = 0;
		int pos_level = 0;
		for (int world = 0; world <= 1; world++) {

			for (int subworld = 0; subworld < Const.NUM_SUBWORLD; subworld++) {

				int numLevelsSub = Bravivio.Utils.GetNumLevels (world, subworld);

				for (int k = 0; k < numLevelsSub; k++) {

					if (i == levelNumber) {
						pos_world = world;
						pos_subworld = subworld;
						pos_level = k;
					}
					i++;
				}
				if (i > levelNumber + 2) {
					break;
				}
			}
			if (i > levelNumber + 2) {
				break;
			}
		}
		return new int[] { pos_world, pos_subworld, pos_level };

	}
	#endregion


	#region 反射调用获取看图猜字 图片数据
	void GetPiction (List<string> wordList, IRequestListener getWordImageListCallback = null)
	{
		PictionaryReq mpictionaryReq = new PictionaryReq (wordList);
		// The optional callback goes to GetPictionaryUriListener, which handles the reply instead
		// of this class's own listener methods.
		NetRequestManager.GetInstance ().RequestNetData (mpictionaryReq, typeof(PictionaryResp), new GetPictionaryUriListener (getWordImageListCallback));
	}
	#endregion

	#region 请求成功失败回调
	/// <summary>
	/// 成功
	/// </summary>
	/// <param name="obj">Object.</param>
	void IBaseRequestListener.OnRequestSuccess (object obj)
	{
	}
	/// <summary>
	/// 错误
	/// </summary>
	/// <param name="errorCode">Error code.</param>
	/// <param name="msg">Message.</param>
	void IBaseRequestListener.OnRequestError (object obj, string errorCode, string msg)
	{
		Debug.Log ("看图猜字：OnRequestError errorCode" + errorCode + "  msg=" + msg);
	}
	#endregion

	//多线程下载图片
	public void StartDownloadPng (List<Pictionary> mImagelist, string preUrl)
	{
		HttpDownload httpDownload = new HttpDownload ();
		// Caps the pool at 20 worker threads and 5 I/O completion threads before queuing.
		ThreadPool.SetMaxThreads (20, 5);   //线程池
		string path = Application.persistentDataPath + "/Pictionary";
		if (!Directory.Exists (path)) {
			Directory.CreateDirectory (path);
		}
		if (mImagelist != null && mImagelist.Count > 0) {
			for (int i = 0; i < mImagelist.Count; i++) {
				// A record that lacks either file name is skipped, so a word gets both pictures
				// queued or neither.
				if (string.IsNullOrEmpty (mImagelist [i].pic_L) || string.IsNullOrEmpty (mImagelist [i].pic_S)) {
					continue;
				}
				DownLoaderEnum downLoaderEnumL = new DownLoaderEnum (preUrl + mImagelist [i].pic_L, path);
				DownLoaderEnum downLoaderEnumS = new DownLoaderEnum (preUrl + mImagelist [i].pic_S, path);
				// Each picture is its own work item; all of them share one HttpDownload, which
				// keeps no state.
				ThreadPool.QueueUserWorkItem (httpDownload.HttpDownloader, downLoaderEnumL);
				ThreadPool.QueueUserWorkItem (httpDownload.HttpDownloader, downLoaderEnumS);
			}
		}

	}



	//把加载下来的图片加载成在sprite
	public Sprite GetLocalPictionarySprite (string filePath)
	{
		// Reads the file synchronously through ResLoader and blocks until it loads; filePath must
		// be absolute.
		Texture2D t = ResLoader.DownloadSync (filePath).texture;
		return Sprite.Create (t, new Rect (0, 0, t.width, t.height), new Vector2 (0.5f, 0.5f));
	}







	//策划给的预制图片里面判断是否有这个单词
	public string[] GetImagePath (string answer)
	{
		// Index 0 holds the small picture and index 1 the large one; both stay empty unless some
		// record has both files present.
		string[] path = { string.Empty, string.Empty };
		List<Pictionary> mDownLoadedPicList = GetPersistentPictionaryInfo ();
		if (mDownLoadedPicList != null && mDownLoadedPicList.Count > 0) {
			foreach (Pictionary p in mDownLoadedPicList) {
				if (p.word.ToUpper ().Equals (answer.ToUpper ())) {
					// Saved names that resolve outside the Pictionary folder are passed over.
					if (!IsInPictionaryFolder (p.pic_L) || !IsInPictionaryFolder (p.pic_S)) {
						continue;
					}
					FileInfo largeFile = new FileInfo (Application.persistentDataPath + "/" + "Pictionary/" + p.pic_L);
					FileInfo smallFile = new FileInfo (Application.persistentDataPath + "/" + "Pictionary/" + p.pic_S);
					if (largeFile.Exists && smallFile.Exists) {
						path [0] = Application.persistentDataPath + "/" + "Pictionary/" + p.pic_S;
						path [1] = Application.persistentDataPath + "/" + "Pictionary/" + p.pic_L;

						Debug.Log ("看图猜字：GetImagePath 本地有图片  path[0]=" + path [0]);
						return path;
					}
				}
			}
		}
		return path;
	}

	//预制的图片的东西
	public LocalPictionaryInfo GetPreInfo ()
	{
		if (mInfo == null) {
			// Loads the bundled prefab from Resources and caches its component for later calls.
			GameObject obj = Resources.Load ("PictionaryRes/LocalPictionaryInfo") as GameObject;
			mInfo = obj.GetComponent<LocalPictionaryInfo> ();
		}
		return mInfo;
	}

	//判断这个单词是否有图片。。之后根据这个判断是否预先的请求这个单词的图片
	public bool IsWordHasPictures (string word)
	{
		GetPreInfo ();
		if (mInfo != null) {
			// Bundled words count without any file check.
			foreach (LocalPictionaryInfo.PictionaryLocalInfo info in mInfo.wordsList) {
				if (info.word.ToUpper ().Equals (word.ToUpper ())) {
					return true;
				}
			}
		}
		List<Pictionary> mDownLoadedPicList = GetPersistentPictionaryInfo ();
		if (mDownLoadedPicList != null && mDownLoadedPicList.Count > 0) {
			foreach (Pictionary p in mDownLoadedPicList) {
				if (p.word.ToUpper ().Equals (word.ToUpper ())) {
					if (!IsInPictionaryFolder (p.pic_L) || !IsInPictionaryFolder (p.pic_S)) {
						continue;
					}
					FileInfo largeFile = new FileInfo (Application.persistentDataPath + "/" + "Pictionary/" + p.pic_L);
					FileInfo smallFile = new FileInfo (Application.persistentDataPath + "/" + "Pictionary/" + p.pic_S);
					if (largeFile.Exists && smallFile.Exists) {
						return true;
					}
				}
			}
		}
		return false;
	}


	/// <summary>
	/// 获取存储的图片文件
	/// </summary>
	/// <returns>The persistent pictionary info.</returns>
	private List<Pictionary> GetPersistentPictionaryInfo ()
	{
		string mJsonList = PlayerPrefs.GetString (persistentKey);
		if (!string.IsNullOrEmpty (mJsonList)) {
			// Each call parses a fresh list, so changes last only once they are written back under
			// persistentKey.
			return JsonMapper.ToObject<List<Pictionary>> (mJsonList);
		}
		return null;
	}

	//单词不包括在新请求的里面就删除旧数据
	public void DeleteOldAnswer (List<string> answers)
	{
		if (answers != null && answers.Count > 0) {
			List<Pictionary> mList = GetPersistentPictionaryInfo ();
			if (mList != null && mList.Count > 0) {
				for (int i = 0; i < mList.Count; i++) {
					// Removes each record whose word is in answers by exact match, along with both
					// of its files. The i-- keeps the loop on the element that slid into the
					// removed slot.
					if (answers.Contains (mList [i].word)) {
						DeleteImage (mList [i].pic_L);
						DeleteImage (mList [i].pic_S);
						mList.Remove (mList [i]);
						i--;
					}
				}
				// Written only when stored records existed; with none, nothing is saved.
				PlayerPrefs.SetString (persistentKey, JsonMapper.ToJson (mList));
			}
		}
	}

	///删除图片。。对应的图片的存储地址
	private void DeleteImage (string path)
	{
		if (!IsInPictionaryFolder (path)) {
			Debug.Log ("看图猜字：图片路径不在图片目录内，不能删除 DeleteImage: " + path);
			return;
		}
		FileInfo fileInfo = new FileInfo (Application.persistentDataPath + "/" + "Pictionary/" + path);
		if (fileInfo.Exists) {
			Debug.Log ("看图猜字：DeleteImage: " + fileInfo.FullName);
			fileInfo.Delete ();
		} else {
			Debug.Log ("看图猜字：图片不存在，不能删除 DeleteImage: " + path);
		}
	}

	private static bool IsInPictionaryFolder (string fileName)
	{
		// The trailing separator stops a sibling such as 'Pictionary2' from passing the prefix
		// test. The length check rejects the folder itself, as an empty name would give.
		string baseDir = Path.GetFullPath (Application.persistentDataPath + "/" + "Pictionary") + Path.DirectorySeparatorChar;
		string fullPath = Path.GetFullPath (Application.persistentDataPath + "/" + "Pictionary/" + fileName);
		return fullPath.Length > baseDir.Length && fullPath.StartsWith (baseDir, StringComparison.Ordinal);
	}

	//添加新的图片
	public void AddNewAnswers (List<Pictionary> answers)
	{
		List<Pictionary> mList = GetPersistentPictionaryInfo ();

		string mJsonString;
		if (mList != null) {
			// Appended without checking for words already stored, so a repeated word gets a second
			// record.
			mList.AddRange (answers);
			mJsonString = JsonMapper.ToJson (mList);
		} else {
			mJsonString = JsonMapper.ToJson (answers);
		}
		PlayerPrefs.SetString (persistentKey, mJsonString);
	}


}
