// Stand-in for the TGSDK rewarded-ad SDK (Together.TGSDK): no ad is ready unless the host readies one; a shown ad raises its events at the end of the frame, once.
using System;
using System.Collections.Generic;

namespace Together
{
    public static class TGSDK
    {
        public static Action<string> SDKInitFinishedCallback, PreloadAdSuccessCallback, PreloadAdFailedCallback, CPAdLoadedCallback, VideoAdLoadedCallback,
            AdShowSuccessCallback, AdShowFailedCallback, AdCompleteCallback, AdCloseCallback, AdClickCallback, AdRewardSuccessCallback, AdRewardFailedCallback;

        /// <summary>Host setting: the ads ready per scene id; true if the viewer watches it to the end (rewarded), false if they close it early.</summary>
        public static readonly Dictionary<string, bool> ReadyAds = new Dictionary<string, bool>();

        private static void Raise(Action<string> callback, string message)
        {
            AndroidNative.Activity.Post(() => callback?.Invoke(message));
        }

        /// <summary>Only the SDK's own logging would change.</summary>
        public static void SetDebugModel(bool debug)
        {
        }

        /// <summary>Without an app id the SDK reads it from the app's configuration.</summary>
        public static void Initialize()
        {
            Initialize("");
        }

        public static void Initialize(string appId)
        {
            Raise(SDKInitFinishedCallback, appId);
        }

        public static void PreloadAd()
        {
            foreach (var scene in ReadyAds.Keys)
                Raise(VideoAdLoadedCallback, scene);
            if (ReadyAds.Count > 0)
                Raise(PreloadAdSuccessCallback, "");
            else
                Raise(PreloadAdFailedCallback, "no ad");
        }

        public static bool CouldShowAd(string sceneId)
        {
            return ReadyAds.ContainsKey(sceneId);
        }

        /// <summary>No cross-promotion image is ever downloaded.</summary>
        public static string GetCPImagePath(string sceneId)
        {
            return null;
        }

        public static void ShowCPView(string sceneId)
        {
        }

        public static void ReportCPClose(string sceneId)
        {
        }

        /// <summary>Plays the ready ad once: show, then complete and reward if watched to the end, else reward failed; then close.</summary>
        public static void ShowAd(string sceneId)
        {
            bool watched;
            if (!ReadyAds.TryGetValue(sceneId, out watched))
            {
                Raise(AdShowFailedCallback, sceneId);
                return;
            }
            ReadyAds.Remove(sceneId);
            Raise(AdShowSuccessCallback, sceneId);
            if (watched)
                Raise(AdCompleteCallback, sceneId);
            Raise(watched ? AdRewardSuccessCallback : AdRewardFailedCallback, sceneId);
            Raise(AdCloseCallback, sceneId);
        }
    }
}
