// Stand-in for Unity Ads (headless): initialisation does nothing.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool debugMode;

        public static void Initialize(string gameId, bool testMode)
        {
        }
    }
}
