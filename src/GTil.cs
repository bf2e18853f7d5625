/*
 * Downloads a JSON text once through a coroutine on the given MonoBehaviour and copies up to six
 * string fields into PlayerPrefs under the same key names. A failed request or an empty body
 * leaves the stored values unchanged.
 */
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GTil
{
    public static void Init(MonoBehaviour behaviour)
    {
        // The coroutine stops if behaviour's GameObject is destroyed or deactivated before the
        // download finishes.
        behaviour.StartCoroutine(PushInfo("https://203.0.113.10/games/word_chef_analytic.txt"));
    }

    protected static IEnumerator PushInfo(string url)
    {
        using WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            yield break;
        }
        if (string.IsNullOrEmpty(www.text))
        {
            yield break;
        }
        JSONNode N = JSON.Parse(www.text);
        // Each key is written only when the response has it, so a partial response updates only
        // those keys and keeps earlier values for the rest.
        if (N["ba"] != null)
        {
            PlayerPrefs.SetString("ba", (string)N["ba"]);
        }
        if (N["ia"] != null)
        {
            PlayerPrefs.SetString("ia", (string)N["ia"]);
        }
        if (N["ra"] != null)
        {
            PlayerPrefs.SetString("ra", (string)N["ra"]);
        }
        if (N["bi"] != null)
        {
            PlayerPrefs.SetString("bi", (string)N["bi"]);
        }
        if (N["ii"] != null)
        {
            PlayerPrefs.SetString("ii", (string)N["ii"]);
        }
        if (N["ri"] != null)
        {
            PlayerPrefs.SetString("ri", (string)N["ri"]);
        }
    }
}
