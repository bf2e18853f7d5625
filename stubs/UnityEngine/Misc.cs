// Stand-in for the Unity engine (headless): Time, Input, KeyCode, Screen, Debug, SystemInfo, Camera, Physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameSeconds = 1f / 30f;
        internal static double timeValue;

        public static float deltaTime { get; internal set; } = FrameSeconds;
        public static float unscaledDeltaTime { get; internal set; } = FrameSeconds;
        public static float time => (float)timeValue;
        public static double timeAsDouble => timeValue;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }

        /// <summary>
        /// Moves the clock by a fixed 1/30 second per frame, scaled by timeScale, where Unity
        /// measures the real time between frames.
        /// </summary>
        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = FrameSeconds;
            deltaTime = FrameSeconds * timeScale;
            timeValue += deltaTime;
        }

        internal static void Reset()
        {
            timeValue = 0;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            deltaTime = unscaledDeltaTime = FrameSeconds;
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Debug
    {
        private static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Console.Error.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.Error.WriteLine("[warning] " + Text(message));
        public static void LogError(object message) => Console.Error.WriteLine("[error] " + Text(message));
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Comes from an environment variable or a fixed fallback string, where Unity derives the
        /// identifier from the device.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.GetEnvironmentVariable("GAME_DEVICE_ID") ?? "headless-device-0001";
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        // The first active and enabled camera (there are no tags here).
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindAll(typeof(Camera)))
                {
                    if (((Camera)o).enabled) return (Camera)o;
                }
                return null;
            }
        }

        private float PixelsPerUnit => orthographicSize > 0f ? Screen.height / (2f * orthographicSize) : 1f;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float k = PixelsPerUnit;
            return new Vector3(d.x * k + Screen.width / 2f, d.y * k + Screen.height / 2f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float k = PixelsPerUnit;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) / k, c.y + (position.y - Screen.height / 2f) / k, c.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
    }

    public static class Physics
    {
        /// <summary>
        /// Always reports no hit and a default hit record, where Unity tests the ray against the
        /// colliders in the scene.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }
}
