/*
 * Holds the word-picture record and a downloader that saves one picture into a folder.
 * PictionaryManager queues HttpDownloader on the thread pool once per picture. The downloader
 * names the file after the URL's last segment, refuses names that resolve outside the folder,
 * replaces any old file and streams the body to disk.
 */
using UnityEngine;
using System.IO;
using System;
using System.Net;
using LitJson;

public class Pictionary
{
	/// <summary>
	/// pic_S and pic_L are file names: preUrl and the Pictionary folder are joined to them where
	/// they are used.
	/// </summary>
	public string word;
	public string pic_S;
	public string pic_L;

	/// <summary>
	/// Takes large, small, word in that order, unlike the field order.
	/// </summary>
	public Pictionary (string urlL, string urlS, string word)
	{
		this.word = word;
		this.pic_L = urlL;
		this.pic_S = urlS;
	}

	public Pictionary ()
	{
	}

}


public class DownLoaderEnum
{
	public string url;
	public string path;

	public DownLoaderEnum (string URL, string PATH)
	{
		url = URL;
		path = PATH;
		Debug.LogWarning ("DownLoaderEnum url=" + URL + "   ---PATH" + PATH);
	}
}

public class HttpDownload
{
	public HttpDownload ()
	{
	}

	/// <summary>
	/// The parameter is typed object so the method fits ThreadPool's WaitCallback; down must be a
	/// DownLoaderEnum.
	/// </summary>
	public void HttpDownloader (object down)
	{
		if (!Directory.Exists ((down as DownLoaderEnum).path)) {
			Directory.CreateDirectory ((down as DownLoaderEnum).path);
		}
		string tempPath = (down as DownLoaderEnum).path;
		System.IO.Directory.CreateDirectory (tempPath);

		int index = (down as DownLoaderEnum).url.LastIndexOf ('/');
		string tempFile = tempPath + (down as DownLoaderEnum).url.Substring (index);
		string baseDir = Path.GetFullPath (tempPath);
		if (!baseDir.EndsWith (Path.DirectorySeparatorChar.ToString ())) {
			baseDir += Path.DirectorySeparatorChar;
		}
		string fullFile = Path.GetFullPath (tempFile);
		// Also refuses a URL ending in '/', whose empty name resolves to the folder itself.
		if (fullFile.Length <= baseDir.Length || !fullFile.StartsWith (baseDir, StringComparison.Ordinal)) {
			Debug.LogWarning ("HttpDownloader invalid file name: " + tempFile);
			return;
		}
		Debug.LogWarning ("HttpDownloader tempPath=" + tempPath);
		Debug.LogWarning ("HttpDownloader tempFile=" + tempFile);
		//目标文件如果已经存在了，就删除掉。 继续下载。 
		if (System.IO.File.Exists (tempFile)) {
			System.IO.File.Delete (tempFile);
		}

		try {
			using FileStream fs = new FileStream (tempFile, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
			//开始从网络下载数据 
			HttpWebRequest request = System.Net.WebRequest.Create ((down as DownLoaderEnum).url) as HttpWebRequest;

			using HttpWebResponse response = request.GetResponse () as HttpWebResponse;
			using Stream netstream = response.GetResponseStream ();
			byte[] bytes = new byte[1024];//每次读取1024个字节，也就是1k的数据。 
			int currsize = netstream.Read (bytes, 0, bytes.Length);
			while (currsize > 0) {
				fs.Write (bytes, 0, currsize);
				currsize = netstream.Read (bytes, 0, bytes.Length);
			}

			fs.Close ();
			netstream.Close ();
			Debug.Log (tempFile + " 下载完成");
		} catch (Exception e) {
			Debug.LogWarning (tempFile + " 下载错误==>>" + e.Message);
			// The streams are closed by now; a part-written file would count as a downloaded picture.
			System.IO.File.Delete (tempFile);
		}
	}
}
