using UnityEngine;

/// <summary>
/// UI sound effects. The headless player has no audio device, so playing is a no-op.
/// </summary>
public class Sound : MonoBehaviour
{
    public enum Button
    {
        Default
    }

    public enum Others
    {
        SpinRotate
    }

    public static Sound instance;

    private void Awake()
    {
        instance = this;
    }

    public void PlayButton(Button type = Button.Default)
    {
    }

    public void Play(Others clip, float volume)
    {
    }
}
