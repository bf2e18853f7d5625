// The example's stand-ins for what a scene holds besides the game's scripts: animation clip events, the loading
// screen's hand-over to the home scene, and the coin label.
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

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

/// <summary>
/// The loading screen's end: goes on to the given scene after it has shown for a moment (the services started
/// with it, such as the ads, have loaded by then).
/// </summary>
public class LoadSceneOnStart : MonoBehaviour
{
    public Const.SceneIndex scene;
    public float delay = 0.5f;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(delay);
        CUtils.LoadScene(scene);
    }
}

/// <summary>
/// The coin balance label.
/// </summary>
public class CoinsText : MonoBehaviour
{
    private void Update()
    {
        GetComponent<Text>().text = CurrencyController.GetBalance().ToString();
    }
}
