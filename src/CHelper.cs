/*
 * UI helpers: Text-setting extension methods, a static avatar store, and a base MonoBehaviour that
 * destroys a transform's GameObject when it is non-null.
 */
using UnityEngine;
using UnityEngine.UI;

public static class CExtension
{
    public static void SetText(this GameObject obj, string value)
    {
        // Does nothing when the object has no Text component.
        Text objTxt = obj.GetComponent<Text>();
        if (objTxt != null)
        {
            objTxt.text = value;
        }
    }
    public static void SetText(this Text objText, string value)
    {
        objText.text = value;
    }
    public static void SetTimeText(this Text text, string preFix, int time)
    {
        System.TimeSpan ts = System.TimeSpan.FromSeconds(time);
        // Hours are dropped, since only Minutes and Seconds are formatted. For example, 3725
        // seconds gives the prefix followed by "02:05".
        text.text = preFix + string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
    }
}

public class CGameState : MonoBehaviour
{
    public static Sprite[] friendAvatars = new Sprite[15];
    public static Sprite userAvatar = null;
}

public class CMonoBehaviour : MonoBehaviour
{
    public void DestroyIfExist(Transform objTransform)
    {
        if (objTransform != null)
        {
            Object.Destroy(objTransform.gameObject);
        }
    }
}
