using System;
using System.Collections;
using UnityEngine;

public static class Timer
{
    public class Task
    {
        public bool isDone;
    }

    /// <summary>
    /// Runs the callback once after the delay on the owner's coroutine, so nothing runs once the
    /// owner is destroyed.
    /// </summary>
    public static Task Schedule(MonoBehaviour owner, float delaySeconds, Action callback)
    {
        Task task = new Task();
        owner.StartCoroutine(Run(task, delaySeconds, callback));
        return task;
    }

    private static IEnumerator Run(Task task, float delaySeconds, Action callback)
    {
        yield return new WaitForSeconds(delaySeconds);
        task.isDone = true;
        if (callback != null)
        {
            callback();
        }
    }
}
