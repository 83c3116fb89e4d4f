// Stand-in for Unity Ads (UnityEngine.Advertisements); the ad service is not rebuilt: the rewarded placement
// "rewardedVideo" is always ready and is watched to the end.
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
        private const string RewardedPlacement = "rewardedVideo";

        public static bool IsReady(string placementId)
        {
            return placementId == RewardedPlacement;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = ShowResult.Failed;
            if (IsReady(placementId))
            {
                Host.Print("[ad] " + placementId + " shown");
                result = ShowResult.Finished;
            }
            options?.resultCallback?.Invoke(result);
        }
    }
}
