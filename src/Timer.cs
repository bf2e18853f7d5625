using System;
using System.Collections;
using UnityEngine;

public static class Timer
{
    public class Task
    {
    }

    /// <summary>
    /// Runs the callback once after the delay on the owner's coroutine, so nothing runs once the
    /// owner is destroyed.
    /// </summary>
    public static Task Schedule(MonoBehaviour owner, float delaySeconds, Action callback)
    {
        owner.StartCoroutine(Run(delaySeconds, callback));
        return new Task();
    }

    private static IEnumerator Run(float delaySeconds, Action callback)
    {
        yield return new WaitForSeconds(delaySeconds);
        if (callback != null)
        {
            callback();
        }
    }
}
