// Stand-in for Unity's ad service (UnityEngine.Advertisements): after Initialize an ad is ready; Show plays it at once
// and reports a finished view through ShowOptions.resultCallback at the start of the next frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool ready;

        internal static void Reset() => ready = false;

        public static void Initialize(string gameId) => ready = true;

        public static bool IsReady(string placementId) => ready;

        // Reported later: ADManager keeps its own callback only after Show returns.
        public static void Show(string placementId, ShowOptions showOptions)
        {
            PlayerLoop.Later(() => showOptions.resultCallback?.Invoke(ShowResult.Finished));
        }
    }
}
