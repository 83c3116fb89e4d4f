/*
 * Scene build indices; LoadingScreenManager casts Loading to int for SceneManager.LoadScene.
 */
namespace sk.mimevia.rywo
{
    public enum Scene
    {
        MainMenu = 1,
        Game = 2,
        Loading = 3,
        FirstLevel = 4
    }
}
