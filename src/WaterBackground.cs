/*
 * Exposes the most recently awoken instance through mInstance; it has no other behaviour.
 */
using UnityEngine;

public class WaterBackground : MonoBehaviour
{
    public static WaterBackground mInstance;

    private void Awake()
    {
        mInstance = this;
    }
}
