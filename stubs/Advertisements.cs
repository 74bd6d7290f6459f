// Stand-in for Unity Ads (UnityEngine.Advertisements): ads. Ready once initialized;
// Show prints a line and reports ShowResult.Finished to the options' callback.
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
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("Ad: " + placementId + " shown");
            if (showOptions != null && showOptions.resultCallback != null)
            {
                // Always reports Finished at once, while real Unity Ads can report Skipped or
                // Failed.
                showOptions.resultCallback(ShowResult.Finished);
            }
        }
    }
}
