// Stand-in for Unity Analytics (UnityEngine.Analytics): events are accepted and go nowhere.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) { }
    }

    public static class AnalyticsEvent
    {
        public static void LevelStart(int levelIndex, IDictionary<string, object> eventData = null) { }
    }
}
