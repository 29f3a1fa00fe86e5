// Stand-in for Unity Analytics (UnityEngine.Analytics): events are accepted and go nowhere.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) => AnalyticsResult.Ok;
    }

    public static class AnalyticsEvent
    {
        public static AnalyticsResult LevelStart(int levelIndex, IDictionary<string, object> eventData = null) => AnalyticsResult.Ok;
    }
}
