// The example's stand-ins for what a scene holds besides the game's scripts: the loading screen's hand-over to
// the home scene, and the coin label.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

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
