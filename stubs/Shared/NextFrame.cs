// Stand-in helper (headless): runs the ad and store stand-ins' callbacks on the next frame.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace StandIns
{
    // A hidden kept object runs each queued callback in the Update of the first frame that starts after the call.
    // HeadlessPlayer.Reset() destroys it like every object, which drops what the old world queued.
    internal static class NextFrame
    {
        static Runner runner;

        // The current runner, or null (Unity-null) once destroyed: state tied to it belongs to an old world.
        internal static UnityEngine.Object World { get { return runner; } }

        internal static void Run(Action action)
        {
            if (runner == null)
            {
                var go = new GameObject("[next frame]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            runner.queued.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
        }

        internal class Runner : MonoBehaviour
        {
            internal readonly List<KeyValuePair<int, Action>> queued = new List<KeyValuePair<int, Action>>();

            void Update()
            {
                int now = Time.frameCount;
                var due = queued.FindAll(q => q.Key < now);
                queued.RemoveAll(q => q.Key < now);
                List<Exception> errors = null;
                foreach (var q in due)
                {
                    try { q.Value(); }
                    catch (Exception e) { (errors = errors ?? new List<Exception>()).Add(e); }
                }
                if (errors != null) ExceptionDispatchInfo.Capture(errors.Count == 1 ? errors[0] : new AggregateException(errors)).Throw();
            }
        }
    }
}
