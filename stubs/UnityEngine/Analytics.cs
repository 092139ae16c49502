// Stand-ins for the Unity Analytics and Unity Ads services: events and ads are printed, nothing
// is sent anywhere.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value)) + "}");
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>Stand-in setting: whether the service has an ad to fill; the host or a test may clear it.</summary>
        public static bool adsAvailable = true;

        /// <summary>Ready while online and an ad is available.</summary>
        public static bool IsReady() { return adsAvailable && Application.internetReachability != NetworkReachability.NotReachable; }
        public static void Show() { Show(null, null); }
        public static void Show(string placementId, ShowOptions showOptions)
        {
            bool ready = IsReady();
            Debug.Log(ready ? "Unity Ads: ad shown" : "Unity Ads: no ad to show");
            showOptions?.resultCallback?.Invoke(ready ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
