// Stand-in for the Unity engine: Unity Analytics; events are only logged.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        public static AnalyticsResult Custom(string customEventName, IDictionary<string, object> eventData = null)
        {
            Debug.Log($"[Analytics] {customEventName} {string.Join(", ", (eventData ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value))}");
            return AnalyticsResult.Ok;
        }
    }

    public enum AnalyticsResult
    {
        Ok
    }
}
