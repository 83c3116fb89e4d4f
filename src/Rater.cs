using sk.mimevia.rywo.menu;
using UnityEngine;

/// <summary>
/// Counts launches across runs and asks for a rating once, on the set launch.
/// </summary>
public class Rater : MonoBehaviour
{
    public int launchesUntilPrompt = 3;

    private const string LaunchesKey = "RaterLaunches";

    private bool counted;

    public void showAPIRaterFinalX()
    {
        // DayCheck may call twice in one launch.
        if (counted)
        {
            return;
        }
        counted = true;
        int launches = PlayerPrefs.GetInt(LaunchesKey) + 1;
        PlayerPrefs.SetInt(LaunchesKey, launches);
        PlayerPrefs.Save();
        if (launches == launchesUntilPrompt)
        {
            GetComponent<MenuHandler>().IsOpen = true;
        }
    }
}
