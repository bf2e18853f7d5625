using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A number on a Text that counts up to its new value.
/// </summary>
public class IncreaseText : MonoBehaviour
{
    public delegate void OnAnimCompleted();

    public OnAnimCompleted mOnAnimCompleted;

    private int number;

    public void SetNumber(int n, bool animate)
    {
        if (animate)
        {
            SetNumberFrom(n, number, true, 1, true);
        }
        else
        {
            Display(n);
        }
    }

    /// <summary>
    /// Counts from `from` to `to` over `duration` seconds; with notify, mOnAnimCompleted fires at the
    /// end.
    /// </summary>
    public void SetNumberFrom(int to, float from, bool animate, int duration, bool notify)
    {
        if (animate && duration > 0 && gameObject.activeInHierarchy)
        {
            StartCoroutine(Count(from, to, duration, notify));
        }
        else
        {
            Display(to);
            Completed(notify);
        }
    }

    private IEnumerator Count(float from, int to, float duration, bool notify)
    {
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            Display((int)(from + (to - from) * t / duration));
            yield return null;
        }
        Display(to);
        Completed(notify);
    }

    private void Display(int n)
    {
        number = n;
        Text text = GetComponent<Text>();
        if (text != null)
        {
            text.text = n.ToString();
        }
    }

    private void Completed(bool notify)
    {
        if (notify && mOnAnimCompleted != null)
        {
            mOnAnimCompleted();
        }
    }
}
