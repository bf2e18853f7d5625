using System;
using UnityEngine;

/// <summary>
/// The UI camera's sizes: the virtual (design) resolution, and the real screen in world units, at
/// 200 virtual units per world unit with the virtual width always fitting the screen.
/// </summary>
public class UICamera : MonoBehaviour
{
    public static UICamera instance;

    public float virtualWidth = 1080;
    public float virtualHeight = 1920;
    public bool landscape = false;

    public event Action onScreenSizeChanged;

    private const float unitsPerWorldUnit = 200f;

    private int screenWidth;
    private int screenHeight;

    private void Awake()
    {
        instance = this;
        screenWidth = Screen.width;
        screenHeight = Screen.height;
    }

    private void Update()
    {
        if (Screen.width != screenWidth || Screen.height != screenHeight)
        {
            screenWidth = Screen.width;
            screenHeight = Screen.height;
            if (onScreenSizeChanged != null)
            {
                onScreenSizeChanged();
            }
        }
    }

    public float GetWidth()
    {
        return virtualWidth / unitsPerWorldUnit;
    }

    public float GetHeight()
    {
        if (Screen.width <= 0)
        {
            return virtualHeight / unitsPerWorldUnit;
        }
        return GetWidth() * Screen.height / Screen.width;
    }
}
