// Stand-in for the Facebook SDK (Facebook.Unity analytics): initializes at once and logs each app event.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            Debug.Log("[Facebook] initialized");
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// Only writes a log line here, while the Facebook SDK's ActivateApp logs an app activation
        /// event.
        /// </summary>
        public static void ActivateApp()
        {
            Debug.Log("[Facebook] app activated");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
            var text = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Debug.Log($"[Facebook] event {logEvent} value={valueToSum?.ToString() ?? "none"} {{{text}}}");
        }
    }
}
