using UnityEngine;

public class GameStartingLoader : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Goes straight to the main menu as soon as this scene starts.
        LoadingScreenManager.LoadScene((int)sk.mimevia.rywo.Scene.MainMenu);
    }
}
