/*
 * Holds a sound type enum and the clips assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour
{
    public enum Type
    {
        Def,
        Gratz
    }

    public AudioClip[] audioClips;
}
