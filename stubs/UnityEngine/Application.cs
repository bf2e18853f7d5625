// Stand-in for the Unity engine (headless): Application, the platform enums and the Android bridge (AndroidJavaClass).
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static bool quitRequested;

        /// <summary>
        /// A fixed name here, where Unity returns the product name set in the player settings.
        /// </summary>
        public static string productName => "Word Game";

        public static string persistentDataPath => Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "./game-data");

        internal static bool IsAndroid => string.Equals(Environment.GetEnvironmentVariable("GAME_PLATFORM"), "Android", StringComparison.OrdinalIgnoreCase);

        public static RuntimePlatform platform => IsAndroid ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;

        public static NetworkReachability internetReachability
            => Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url) => Console.Out.WriteLine("[device] open " + url);

        // Sends OnApplicationQuit, saves the prefs and raises quitRequested (the command loop then exits).
        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            HeadlessPlayer.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            if (!Application.IsAndroid) throw new Exception("JNI: no Java VM here, cannot use the Java class " + className);
            this.className = className;
        }

        private T Device<T>(string member, object[] args)
        {
            string list = string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : Convert.ToString(a, CultureInfo.InvariantCulture)));
            Console.Out.WriteLine("[device] " + className + "." + member + "(" + list + ")");
            if (member == "Quit") Application.Quit(); // the device ends the app
            // Each call only prints a line and returns a made-up value, "0" for a string and
            // default otherwise, where Unity calls into the Java VM.
            return typeof(T) == typeof(string) ? (T)(object)"0" : default(T);
        }

        public void CallStatic(string methodName, params object[] args) => Device<object>(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Device<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => Device<T>(fieldName, null);
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
