/*
 * Shows the word being spelled; the text starts hidden and hides whenever it is set empty or null.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextPreview : MonoBehaviour
{
    public static TextPreview instance;
    public Text text;

    void Awake()
    {
        instance = this;
        SetText(string.Empty);
    }

    public void SetText(string word)
    {
        text.text = word;
        text.gameObject.SetActive(!string.IsNullOrEmpty(word));
    }
}
