// Stand-in for the Unity engine (headless): UnityEngine.SceneManagement (scenes are builders registered in code; loading is immediate).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single is defined in this stub; Unity's LoadSceneMode also has Additive.
    /// </summary>
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        internal Scene(int buildIndex, string name)
        {
            this.buildIndex = buildIndex;
            this.name = name;
        }

        public int buildIndex { get; }
        public string name { get; }

        public static bool operator ==(Scene a, Scene b) => a.buildIndex == b.buildIndex && a.name == b.name;
        public static bool operator !=(Scene a, Scene b) => !(a == b);
        public override bool Equals(object other) => other is Scene s && this == s;
        public override int GetHashCode() => buildIndex;
        public override string ToString() => name ?? "(invalid scene)";
    }

    public static class SceneManager
    {
        private static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        private static Scene active = new Scene(0, "Scene0");

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // Stand-in extra: the code that builds the scene's objects, as the scene file would.
        public static void RegisterScene(int buildIndex, string name, Action builder)
            => scenes[buildIndex] = new KeyValuePair<string, Action>(name, builder);

        public static Scene GetActiveScene() => active;

        public static Scene GetSceneByBuildIndex(int buildIndex)
            => scenes.TryGetValue(buildIndex, out var s) ? new Scene(buildIndex, s.Key) : default(Scene);

        /// <summary>
        /// Loading finishes inside this call in this stub: root objects not flagged to keep are
        /// destroyed, then the registered builder runs, then sceneLoaded fires. Unity instead
        /// completes LoadScene in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (!scenes.TryGetValue(sceneBuildIndex, out var entry))
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (g.transform.parentRaw == null && !g.keep) Engine.DestroyNow(g);
            }
            active = new Scene(sceneBuildIndex, entry.Key);
            try
            {
                entry.Value?.Invoke();
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
            Action<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers == null) return;
            foreach (Action<Scene, LoadSceneMode> h in handlers.GetInvocationList())
            {
                try
                {
                    h(active, LoadSceneMode.Single);
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                }
            }
        }

        internal static void Reset() => active = new Scene(0, scenes.TryGetValue(0, out var s) ? s.Key : "Scene0");
    }
}
