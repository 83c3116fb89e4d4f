/*
 * Captures the screen to a PNG and, outside the editor, hands the file to an Android share chooser
 * through JNI calls along with a text extra. A busy flag stays set until the app regains focus.
 * ShareBtnPress starts the coroutine only while that flag is clear, and OnApplicationFocus feeds
 * the focus flag that the coroutine waits on.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class NativeShareScript : MonoBehaviour {
    string filename = "rywo_screenshot.png";

    /// <summary>
    /// Stays set from the start of a share run until focus returns, so repeated presses never start
    /// a second coroutine.
    /// </summary>
    bool isProcessing;
    bool isFocus;

    public void ShareBtnPress() {
        if (!isProcessing)
            StartCoroutine(ShareScreenshot());
    }

    IEnumerator ShareScreenshot() {
        isProcessing = true;

        yield return new WaitForEndOfFrame();

        Analytics.CustomEvent("LevelResultShare");

        ScreenCapture.CaptureScreenshot(filename, 1);
        string destination = Path.Combine(Application.persistentDataPath, filename);

        // This wait uses real time, so Time.timeScale does not affect it, and it gives the capture
        // time to reach disk before the intent points at the file.
        yield return new WaitForSecondsRealtime(0.3f);

        if (!Application.isEditor) {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Can you beat my score? RYWO https://play.google.com/store/apps/details?id=com.mimevia.rywo");
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share your new score");
            currentActivity.Call("startActivity", chooser);

            yield return new WaitForSecondsRealtime(1);
        }

        // On a device the chooser takes focus away, so this resumes once the player comes back to
        // the app. In the editor no chooser opens, and this passes as soon as isFocus is true.
        yield return new WaitUntil(() => isFocus);

        isProcessing = false;
    }

    void OnApplicationFocus(bool focus) {
        isFocus = focus;
    }
}
