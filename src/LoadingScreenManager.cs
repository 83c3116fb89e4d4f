using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Goes through the loading scene to the target scene and, when given, a level scene added to it.
/// </summary>
public class LoadingScreenManager : MonoBehaviour
{
    private static int sceneToLoad = -1;
    private static int levelSceneToLoad = -1;

    public static void LoadScene(int scene)
    {
        LoadScene(scene, -1);
    }

    public static void LoadScene(int scene, int levelScene)
    {
        sceneToLoad = scene;
        levelSceneToLoad = levelScene;
        SceneManager.LoadScene((int)sk.mimevia.rywo.Scene.Loading);
    }

    void Start()
    {
        if (sceneToLoad < 0)
        {
            return;
        }
        SceneManager.LoadScene(sceneToLoad);
        if (levelSceneToLoad >= 0)
        {
            SceneManager.LoadScene(levelSceneToLoad, LoadSceneMode.Additive);
        }
        sceneToLoad = -1;
        levelSceneToLoad = -1;
    }
}
