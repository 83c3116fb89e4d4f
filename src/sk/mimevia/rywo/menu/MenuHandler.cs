/*
 * Drives UI panels and in-game menus through an Animator "isOpen" bool, and reacts to their
 * opening and closing. IsOpen and IsOpenPauseMenu both set that bool. IsOpen also locks the pause
 * button while a level popup is shown. IsOpenPauseMenu also freezes or resumes tweens, obstacle
 * animators, ads and the game status kept on GameController. The purchase methods check and deduct
 * coins from the shared GameController PlayerData, save, and report achievements; when coins are
 * short they call NeedMoreCoins, which swaps the buy dialog for the coin dialog. The remaining
 * methods hide the ad banner and load scenes, or forward button clicks to GameController and the
 * social services.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using sk.mimevia.rywo.player;

namespace sk.mimevia.rywo.menu
{
public class MenuHandler : MonoBehaviour
{
    /// <summary>
    /// Filled lazily by GetPauseButton and searched for again on each call while it is still null.
    /// </summary>
    private GameObject pauseButton;

    /// <summary>
    /// Fetched with GetComponent on every access rather than cached, so the object must carry an
    /// Animator whenever either open property is used.
    /// </summary>
    Animator animator
    {
        get
        {
            return GetComponent<Animator>();
        }
    }
    
    public bool IsOpen
    {
        get
        {
            return animator.GetBool("isOpen");
        }
        // Opening activates the object before setting the bool, so its Animator can run; closing
        // leaves the object active, and Deactivate hides it afterwards.
        set
        {
            if (value)
                gameObject.SetActive(true);

            animator.SetBool("isOpen", value);

            // Compares the GameObject name, so opening the coin dialog by this path refreshes its
            // free-ad button.
            if (value && name == "BuyDialog_Coins")
            {
                GameObject.Find("GUI/BuyDialog_Coins/ShopItems/ButtonFree").GetComponent<MyUnityAds>().CheckAdsAvailability();
            }
                

            if (value)
            {
                // While any of the three level popups is open, the pause button is not
                // interactable; closing any one of them makes it interactable again.
                if (name == "LevelFinishedPopup" || name == "LevelFailedPopup" || name == "LevelStartPopup")
                {
                    GetPauseButton().GetComponent<UnityEngine.UI.Button>().interactable = false;
                }
            }

            if (!value)
            {
                if (name == "LevelFinishedPopup" || name == "LevelFailedPopup" || name == "LevelStartPopup")
                {
                    GetPauseButton().GetComponent<UnityEngine.UI.Button>().interactable = true;
                }
            }

        }
    }

    public bool IsOpenPauseMenu
    {
        get
        {
            return animator.GetBool("isOpen");
        }
        set
        {
            if (value)
                gameObject.SetActive(true);

            animator.SetBool("isOpen", value);

            // Opening switches to the pause-menu ad, sets status PAUSE, pauses every DOTween tween
            // and stops obstacle animations.
            if (value)
            {
                gameObject.SetActive(true);

                PlayController.controller.HideAdMobAdd();
                PlayController.controller.ShowPauseMenuAd();

                GameController.controller.GameStatus = (int)GameController.ENUM_GAME_STATUS.PAUSE;

                DG.Tweening.DOTween.PauseAll();

                foreach (GameObject o in GameObject.FindGameObjectsWithTag("Obstacle"))
                {                   
                    // Every object tagged Obstacle must have an Animator, or GetComponent returns
                    // null and this line throws.
                    o.GetComponent<Animator>().enabled = false;
                }
            }
            else
            {
                // On close, popups are checked in order: start, finished, then failed, and the
                // first open one wins. Start or finished gives INFO and failed gives DEATH; each
                // returns before tweens, obstacle animators and the game ad are restored.
                if (GameObject.Find("GUI/LevelStartPopup") != null && GameObject.Find("GUI/LevelStartPopup").GetComponent<MenuHandler>().IsOpen)
                {
                    GameController.controller.GameStatus = (int)GameController.ENUM_GAME_STATUS.INFO;
                    return;
                }

                if (GameObject.Find("GUI/LevelFinishedPopup") != null && GameObject.Find("GUI/LevelFinishedPopup").GetComponent<MenuHandler>().IsOpen)
                {
                    GameController.controller.GameStatus = (int)GameController.ENUM_GAME_STATUS.INFO;
                    return;
                }

                if (PlayController.controller.GetLevelFailedPopup().GetComponent<MenuHandler>().IsOpen)
                {
                    GameController.controller.GameStatus = (int)GameController.ENUM_GAME_STATUS.DEATH;
                    return;
                }

                // Only reached when no level popup is open, so play resumes fully here.
                GameController.controller.GameStatus = (int)GameController.ENUM_GAME_STATUS.PLAY;

                PlayController.controller.HideAdMobAdd();
                PlayController.controller.ShowGameAd();
                DG.Tweening.DOTween.PlayAll();

                foreach (GameObject o in GameObject.FindGameObjectsWithTag("Obstacle"))
                {
                    o.GetComponent<Animator>().enabled = true;
                }
                
            }
        }
    }

    public GameObject GetPauseButton()
    {
        if (pauseButton == null)
        {
            // GameObject.Find only returns active objects, so an inactive pause button falls
            // through to the search below.
            pauseButton = GameObject.Find("/GUI/PauseButton");

            if (pauseButton == null)
            {
                GameObject gui = GameObject.Find("/GUI");

                // The true argument includes inactive children. The loop does not break, so if
                // several children are named PauseButton the last one wins. The code requires
                // "/GUI" to exist.
                Transform[] children = gui.GetComponentsInChildren<Transform>(true);

                foreach (Transform child in children)
                {
                    if (child.name == "PauseButton")
                        pauseButton = child.gameObject;
                }

            }
        }

        return pauseButton;
    }

    public void BuyLevel()
    {
        // Looks up the level whose ID equals ActualLevelId; if none matches, ld is null and the
        // price check throws.
        LevelData ld = LevelDataHandler.Levels.Find(x => x.ID == GameController.controller.ActualLevelId);

        // Uses >=, so an exact balance is enough: 150 coins for a price of 150 leaves 0.
        if (GameController.controller.PlayerData.Coins >= ld.PriceToUnlock)
        {
            GameController.controller.PlayerData.Coins -= ld.PriceToUnlock;
            GameController.controller.PlayerData.PurchasedLevels.Add(ld.ID);
            GameController.controller.Save(true);

            // Icons are named by one-based, zero-padded number: id 4 gives "05", and id 9 gives
            // "10" with no padding.
            string levelNumber = (GameController.controller.ActualLevelId + 1).ToString();

            if (levelNumber.Length == 1)
            {
                levelNumber = "0" + levelNumber;
            }

            GameObject levelIcon = GameObject.Find("LevelIcon_" + levelNumber);
            levelIcon.GetComponent<LevelLoader>().RefreshLevelIcon();
        }
        else
        {
            NeedMoreCoins();
        }
    }

    public void BuyItem()
    {
        // The item comes from GameController.ItemClicked, which must be set before this button
        // handler runs.
        ItemData itemData = ItemDataHandler.Items.Find(x => x.Id == GameController.controller.ItemClicked);

        if (GameController.controller.PlayerData.Coins >= itemData.Price)
        {
            GameController.controller.PlayerData.Coins -= itemData.Price;
            GameController.controller.PlayerData.PurchasedItems.Add(itemData.Id);
            GameController.controller.Save(true);

            // Achievements are only reported while signed in; the callback just logs the result.
            if (GameController.controller.GetPlayServices().Authenticated)
                Social.ReportProgress("ACHIEVEMENT_ID_ITEM_PURCHASED", 100.0f, success => { Debug.Log("Achiev: " + success); });

        }
        else
        {
            NeedMoreCoins();
        }
    }

    public void BuySkill(int skillId)
    {
        int priceForUpgrade = 0;

        // The price is the entry one past the purchased level. For example, purchased jump level 1
        // reads Skills[0].Prices[2]. Skills are taken by list position here, but IsSkillOnMax
        // finds them by Id.
        if (skillId == (int)SkillDataHandler.SKILLS.JUMP) { priceForUpgrade = SkillDataHandler.Skills[0].Prices[GameController.controller.PlayerData.PurchasedJumpLevel + 1]; };
        if (skillId == (int)SkillDataHandler.SKILLS.MAGNET) { priceForUpgrade = SkillDataHandler.Skills[1].Prices[GameController.controller.PlayerData.PurchasedMagnetLevel + 1]; };
        if (skillId == (int)SkillDataHandler.SKILLS.BONUS) { priceForUpgrade = SkillDataHandler.Skills[2].Prices[GameController.controller.PlayerData.PurchasedBonusLevel + 1]; };
        if (skillId == (int)SkillDataHandler.SKILLS.LIVES) { priceForUpgrade = SkillDataHandler.Skills[3].Prices[GameController.controller.PlayerData.PurchasedMaxLivesLevel + 1]; };

        if (GameController.controller.PlayerData.Coins >= priceForUpgrade)
        {

            GameController.controller.PlayerData.Coins = GameController.controller.PlayerData.Coins - priceForUpgrade;

            if (skillId == (int)SkillDataHandler.SKILLS.JUMP) { GameController.controller.PlayerData.PurchasedJumpLevel++; };
            if (skillId == (int)SkillDataHandler.SKILLS.MAGNET) { GameController.controller.PlayerData.PurchasedMagnetLevel++; };
            if (skillId == (int)SkillDataHandler.SKILLS.BONUS) { GameController.controller.PlayerData.PurchasedBonusLevel++; };
            if (skillId == (int)SkillDataHandler.SKILLS.LIVES) { GameController.controller.PlayerData.PurchasedMaxLivesLevel++; };

            GameController.controller.Save(true);
            
            // Runs after the increment, so the upgrade that completes the last skill triggers this
            // achievement.
            if (IsAllSkillOnMax() && GameController.controller.GetPlayServices().Authenticated)
                Social.ReportProgress("ACHIEVEMENT_ID_ALL_SKILLS_MAX", 100.0f, success => { Debug.Log("Achiev: " + success); });

            if (GameController.controller.GetPlayServices().Authenticated)
                Social.ReportProgress("ACHIEVEMENT_ID_SKILL_UPGRADED", 100.0f, success => { Debug.Log("Achiev: " + success); });

        }
        else
        {
            NeedMoreCoins();
        }
    }

    private bool IsAllSkillOnMax()
    {
        if (!IsSkillOnMax((int)SkillDataHandler.SKILLS.BONUS)) return false;
        if (!IsSkillOnMax((int)SkillDataHandler.SKILLS.JUMP)) return false;
        if (!IsSkillOnMax((int)SkillDataHandler.SKILLS.LIVES)) return false;
        if (!IsSkillOnMax((int)SkillDataHandler.SKILLS.MAGNET)) return false;

        return true;
    }

    /// <summary>
    /// A skill is maxed when the next level has no price entry. With 4 prices and purchased level
    /// 3, nextLvl is 4, which equals Length, so it returns true.
    /// </summary>
    private bool IsSkillOnMax(int skillId)
    {
        int nextLvl = 0;

        if (skillId == (int)SkillDataHandler.SKILLS.LIVES) { nextLvl = GameController.controller.PlayerData.PurchasedMaxLivesLevel + 1; }
        if (skillId == (int)SkillDataHandler.SKILLS.BONUS) { nextLvl = GameController.controller.PlayerData.PurchasedBonusLevel + 1; }
        if (skillId == (int)SkillDataHandler.SKILLS.JUMP) { nextLvl = GameController.controller.PlayerData.PurchasedJumpLevel + 1; }
        if (skillId == (int)SkillDataHandler.SKILLS.MAGNET) { nextLvl = GameController.controller.PlayerData.PurchasedMagnetLevel + 1; }

        SkillData sd = SkillDataHandler.Skills.Find(x => x.Id == skillId);

        if (nextLvl == sd.Prices.Length) return true;

        else return false;
    }

    void NeedMoreCoins()
    {
        // Each panel is switched through its own MenuHandler, so the name-based rules in IsOpen
        // apply to each of them.
        GameController.controller.GetDialogBuy().GetComponent<MenuHandler>().IsOpen = false;
        GameController.controller.GetDialogCoins().GetComponent<MenuHandler>().IsOpen = true;
        GameController.controller.GetBlur2().GetComponent<MenuHandler>().IsOpen = true;
        GameObject.Find("GUI/BuyDialog_Coins/ShopItems/ButtonFree").GetComponent<MyUnityAds>().CheckAdsAvailability();

    }

    /// <summary>
    /// Sets both the static MenuPart and the instance ActualMenuPosition to MAIN before the menu
    /// scene loads.
    /// </summary>
    public void BackToMainMenu()
    {
        PlayController.controller.HideAdMobAdd();
        GameController.controller.Save();

        GameController.MenuPart = (int)GameController.ENUM_MENU_PART.MAIN;
        GameController.controller.ActualMenuPosition = (int)GameController.ENUM_MENU_PART.MAIN;

        SceneManager.LoadScene("scene_menu");
    }

    public void BackToMainMenuLevel()
    {
        PlayController.controller.HideAdMobAdd();
        GameController.controller.Save();

        GameController.controller.ActualMenuPosition = (int)GameController.ENUM_MENU_PART.LEVEL;

        // SceneManager.LoadScene finishes on a later frame, so MenuPart, set just after this call,
        // is already in place when the menu scene starts.
        SceneManager.LoadScene("scene_menu");
        GameController.MenuPart = (int)GameController.ENUM_MENU_PART.LEVEL;
    }

    public void RestartLevel()
    {
        PlayController.controller.HideAdMobAdd();
        // Reloads the current level: the second argument is FirstLevel offset by the unchanged
        // ActualLevelId.
        LoadingScreenManager.LoadScene((int)sk.mimevia.rywo.Scene.Game, (int)sk.mimevia.rywo.Scene.FirstLevel + GameController.controller.ActualLevelId);
    }

    public void NextLevel()
    {
        PlayController.controller.HideAdMobAdd();
        GameController.controller.ActualLevelId = GameController.controller.ActualLevelId + 1;
        // ActualLevelId is raised first, so the second argument is FirstLevel plus the new id. For
        // example, id 3 becomes 4 and the argument is 8.
        LoadingScreenManager.LoadScene((int)sk.mimevia.rywo.Scene.Game, (int)sk.mimevia.rywo.Scene.FirstLevel + GameController.controller.ActualLevelId);
    }

    public void RestartLevelWithSave()
    {
        PlayController.controller.HideAdMobAdd();
        // Saves before reloading so progress is kept; RestartLevel hides the ad again, which is
        // harmless.
        GameController.controller.Save();
        RestartLevel();
    }

    public void DEVEL_ResetSave()
    {
        // Reinitialises player data and shop purchases, then force-saves, so the reset survives a
        // restart.
        GameController.controller.InitPlayerData();
        ShopItemGenerator.ResetPurchase();
        GameController.controller.Save(true);

        // FindGameObjectsWithTag finds only active icons. Icons without a LevelLoader are skipped.
        GameObject[] alllevelIcons = GameObject.FindGameObjectsWithTag("LevelIcon");

        foreach (GameObject levelIcon in alllevelIcons)
        {
            LevelLoader levelLoader = levelIcon.GetComponent<LevelLoader>();

            if (levelLoader != null)
                levelLoader.RefreshLevelIcon();
        }

    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void PayForRevive()
    {
        // Deducts a flat 100 coins, returns the player to the last checkpoint and logs an
        // analytics event.
        GameController.controller.PlayerData.Coins -= 100;
        PlayController.controller.GoToLastCheckpoint();
        Analytics.CustomEvent("PayForRevive");
    }

    public void ConnectToPlayButtonClick()
    {

        Debug.Log("Connect/Disconnect-GooglePlay Pressed");

        // Toggles on the saved ConnectedToGooglePlay flag. The label is then refreshed through a
        // GooglePlayConnectButton that must sit on this same object.
        if (GameController.controller.PlayerData.ConnectedToGooglePlay)
        {
            GameController.controller.DisconnectFromGooglePlay();
        }
        else
        {
            GameController.controller.ConnectToGooglePlay();
        }

        gameObject.GetComponent<GooglePlayConnectButton>().SetGooglePlayButtonLabel();
    }

    public void CanceledDoubleDaily()
    {
        // Records the cancellation as an analytics event; nothing else changes.
        Analytics.CustomEvent("CanceledDoubleDaily");
    }

    public void ClickedDoubleDaily()
    {
    }

    public void OpenHomePage()
    {
        Application.OpenURL("https://game.example/");
    }

    public void OpenFbPage()
    {
        Application.OpenURL("https://social.example/gamepage/");
    }

    public void ShowAchievments()
    {
        // When not signed in, this starts a connection instead of showing the achievements UI.
        if (GameController.controller.GetPlayServices().Authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            GameController.controller.ConnectToGooglePlay();
        }
    }

    public void ShowLeaderboard()
    {
        // When not signed in, this starts a connection instead of showing the leaderboard.
        if (GameController.controller.GetPlayServices().Authenticated)
        {
            GameController.controller.GetPlayServices().ShowLeaderboard();
        }
        else 
        {
            GameController.controller.ConnectToGooglePlay();
        }
    }

    public void Activate()
    {
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        // Hides the object only once IsOpen is false, so a panel that is still open stays visible.
        if(!IsOpen)
        gameObject.SetActive(false);
    }
}
}
