// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): Show writes the placement to the log
// and reports its result, Finished unless a test has set another.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool initialized;

        /// <summary>The result that Show reports (the host's knob; only a test sets it).</summary>
        public static ShowResult result = ShowResult.Finished;

        internal static void Reset()
        {
            initialized = false;
            result = ShowResult.Finished;
        }

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Debug.Log("Unity Ads: initialized " + gameId + (testMode ? " in test mode" : string.Empty));
        }

        public static bool IsReady(string placementId) { return initialized; }

        public static void Show(string placementId) { Show(placementId, null); }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads: showing " + placementId);
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
