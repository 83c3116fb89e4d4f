/*
 * Plays a rewarded Unity Ads video from the button this component sits on and, only when the video
 * is watched to the end, gives the reward matching the button object's name. CheckAdsAvailability
 * keeps the button disabled while the placement is not ready. GameController's
 * adsShowingInProgress flag is raised before Show and lowered first thing in the result callback.
 */
using sk.mimevia.rywo;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// Rewarded video behind a button. The reward depends on the button it sits on: a revive, the
/// day's bonus once more, or free coins.
/// </summary>
public class MyUnityAds : MonoBehaviour
{
    public string placementId = "rewardedVideo";
    public int FreeCoins = 100;

    public void CheckAdsAvailability()
    {
        GetComponent<Button>().interactable = Advertisement.IsReady(placementId);
    }

    public void ShowRewardedVideo()
    {
        if (!Advertisement.IsReady(placementId))
        {
            return;
        }
        GameController.controller.adsShowingInProgress = true;
        Advertisement.Show(placementId, new ShowOptions { resultCallback = HandleShowResult });
    }

    private void HandleShowResult(ShowResult result)
    {
        GameController.controller.adsShowingInProgress = false;
        // Skipped or failed views give no reward; the flag is cleared before this check, so it
        // never stays raised after a failed view.
        if (result != ShowResult.Finished)
        {
            return;
        }
        if (name == "ButtonWatchVideo")
        {
            PlayController.controller.GoToLastCheckpoint();
        }
        else if (name == "ButtonDouble")
        {
            GameController.controller.AddDailyCoins();
        }
        else if (name == "ButtonFree")
        {
            GameController.controller.AddScore(FreeCoins);
            GameController.controller.ShakeScore();
            GameController.controller.Save(false);
        }
    }
}
