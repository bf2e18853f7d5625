using UnityEngine;

/// <summary>
/// UI sound effects: one clip for each Button and each Others kind, in their order, played
/// through the audio source.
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

    public AudioSource audioSource;
    public AudioClip[] buttonClips;
    public AudioClip[] otherClips;

    private void Awake()
    {
        instance = this;
    }

    public void PlayButton(Button type = Button.Default)
    {
        Play(buttonClips[(int)type], 1.0f);
    }

    public void Play(Others clip, float volume)
    {
        Play(otherClips[(int)clip], volume);
    }

    private void Play(AudioClip clip, float volume)
    {
        audioSource.clip = clip;
        audioSource.volume = volume;
        audioSource.Play();
    }
}
