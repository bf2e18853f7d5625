using UnityEngine;
using System.Collections;

public static class ResLoader
{
    public static WWW DownloadSync(string path,WWWForm form=null)
    {
           path = "file://" + path;
		   WWW www;
		if (form != null) {
			www = new WWW (path, form);
		}
		else {
			 www = new WWW (path);
		}
          
        YieldToStop(www);
        return www;
    }

    /// <summary>
    /// Runs the enumerator to the end on the calling thread, which blocks until WWW finishes.
    /// </summary>
    private static void YieldToStop(WWW www)
    {
        IEnumerator e = DownloadEnumerator(www);
        while (e.MoveNext())
        {
            ;
        }
    }

    private static IEnumerator DownloadEnumerator(WWW www)
    {
		// Busy-waits on isDone without yielding, holding the caller's thread for the whole load.
		while (!www.isDone) {
		}
		yield return www;
    }
}
