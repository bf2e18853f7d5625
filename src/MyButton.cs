/*
 * Hooks a sibling Button's click to OnButtonClick, which plays the click sound when a Sound
 * exists; subclasses may override either.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyButton : MonoBehaviour
{
    protected virtual void Start()
    {
        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(OnButtonClick);
        }
    }

    public virtual void OnButtonClick()
    {
        if (Sound.instance != null)
        {
            Sound.instance.PlayButton();
        }
    }
}
