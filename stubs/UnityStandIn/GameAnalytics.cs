// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): each design event is written to the log.
namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize() { UnityEngine.Debug.Log("GameAnalytics: initialized"); }
        public static void NewDesignEvent(string eventName) { UnityEngine.Debug.Log("GameAnalytics: " + eventName); }
        public static void NewDesignEvent(string eventName, float eventValue) { UnityEngine.Debug.Log("GameAnalytics: " + eventName + " " + eventValue); }
    }
}
