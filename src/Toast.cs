/*
 * Shows one message for a set time, 2 seconds by default. A new message replaces the old one and
 * restarts the timer, and Update hides it once Time.time reaches the deadline.
 */
using UnityEngine;
using UnityEngine.UI;

public class Toast : MonoBehaviour
{
    public static Toast instance;

    public Text text;

    private float hideTime;

    private void Awake()
    {
        instance = this;
        text.gameObject.SetActive(false);
    }

    public void ShowMessage(string msg, float duration = 2f)
    {
        text.text = msg;
        text.gameObject.SetActive(true);
        hideTime = Time.time + duration;
    }

    private void Update()
    {
        if (text.gameObject.activeSelf && Time.time >= hideTime)
        {
            text.gameObject.SetActive(false);
        }
    }
}
