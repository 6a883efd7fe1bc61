// Stand-in for Unity Ads: always ready; Show reports a finished ad to the options' callback.
using System;

namespace UnityEngine.Advertisements {
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement {
        public static bool IsReady() { return true; }
        public static void Show(ShowOptions showOptions) {
            Debug.Log("Advertisement.Show: ad watched to the end");
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
