// Stand-in for Unity Ads (UnityEngine.Advertisements): ready while the network is reachable; Show finishes at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions { public Action<ShowResult> resultCallback { get; set; } }

    public static class Advertisement
    {
        public static bool isInitialized { get; internal set; }
        public static void Initialize(string gameId, bool testMode) => isInitialized = true;
        /// <summary>
        /// The placement id is ignored here, so every placement is ready together; Unity Ads
        /// reports readiness per placement.
        /// </summary>
        public static bool IsReady(string placementId) => isInitialized && Application.internetReachability != NetworkReachability.NotReachable;
        public static void Show(string placementId) => Show(placementId, null);
        public static void Show(string placementId, ShowOptions showOptions)
        {
            bool ready = IsReady(placementId);
            if (ready) Engine.Output("ad: unity " + placementId + " shown");
            showOptions?.resultCallback?.Invoke(ready ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
