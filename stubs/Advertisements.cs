// Plain stand-in for the Unity Ads service (namespace UnityEngine.Advertisements): no ad network is
// reached; an ad shown is printed and reported as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;

        /// <summary>
        /// The platform shows ads; only a test sets it otherwise.
        /// </summary>
        public static bool isSupported { get; set; } = true;

        public static void Initialize(string gameId)
        {
            initialized = true;
            Console.WriteLine("ads init " + gameId);
        }

        public static bool IsReady()
        {
            return initialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("ad " + placementId);
            options.resultCallback(ShowResult.Finished);
        }
    }
}
