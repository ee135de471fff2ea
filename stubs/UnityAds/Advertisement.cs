// Stand-in for Unity Ads: ready once initialised unless Advertisement.noFill; a shown ad
// is reported on standard output and watched to the end.
using System;

namespace UnityEngine.Advertisements {
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement {
        public static bool noFill;
        private static bool initialized;

        public static void Initialize(string gameId) {
            initialized = true;
            Console.WriteLine("[Unity Ads] initialized " + gameId);
        }

        internal static void unload() { initialized = false; }

        /// <summary>
        /// Ready right after Initialize, whatever the placement; Unity Ads waits until an ad for
        /// that placement has loaded.
        /// </summary>
        public static bool IsReady() { return initialized && !noFill; }
        public static bool IsReady(string placementId) { return IsReady(); }

        public static void Show() { Show("video", null); }

        public static void Show(string placementId, ShowOptions options) {
            ShowResult result = IsReady() ? ShowResult.Finished : ShowResult.Failed;
            Console.WriteLine("[Unity Ads] " + placementId + (result == ShowResult.Finished ? " shown" : " not ready"));
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}
