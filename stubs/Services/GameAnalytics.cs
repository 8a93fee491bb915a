// Stand-in for the GameAnalytics SDK (an analytics service): each design event goes to the log.
namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName, float eventValue)
        {
            UnityEngine.Debug.Log("GameAnalytics " + eventName + " " + eventValue);
        }
    }
}
