// Stand-in for the Unity engine (headless): an Animation clip's events, sent by name as the clip plays.
using System.Collections;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// An Animation clip's events: each "seconds:Method" entry is sent as a message to this object when the clip,
    /// started with the object, reaches that time (entries in time order).
    /// </summary>
    public class AnimationEvents : MonoBehaviour
    {
        public string[] events;

        private IEnumerator Start()
        {
            float at = 0;
            foreach (string e in events)
            {
                string[] parts = e.Split(':');
                float next = float.Parse(parts[0], CultureInfo.InvariantCulture);
                yield return new WaitForSeconds(next - at);
                at = next;
                SendMessage(parts[1]);
            }
        }
    }
}
