/*
 * Keeps one long-lived controller that owns the player's saved progress and the running level's
 * score, and drives the menu GUI around them. Awake keeps the first instance across scene loads,
 * then Load reads or creates PlayerData from a binary file, migrates older saves and grants free
 * content; GetPlayServices and the scoring helpers all read PlayerData, so that order matters.
 * Menu objects are found by scene path and cached lazily, with a fallback search that also reaches
 * inactive children. Coin pickups feed AddScoreCoin, which combines fixed coin values with item
 * and skill bonuses, while DayCheck and GetDailyBonusValue run the seven-day login bonus.
 */
using DG.Tweening;
using Lean.Localization;
using sk.mimevia.rywo.menu;
using sk.mimevia.rywo.player;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace sk.mimevia.rywo
{
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// Static handle to the instance kept by Awake; other classes and several methods here go
        /// through it rather than through this.
        /// </summary>
        public static GameController controller;

        public bool _showDebugLog;

        public int ActualItemSelected;

        public int ItemClicked;

        /// <summary>
        /// Holds an ENUM_MENU_PART value; static, so it is shared by every GameController instance,
        /// and DrawMenu puts it back to MAIN after acting on it.
        /// </summary>
        public static int MenuPart;

        public int ActualSkillSelected;

        public int ActualLevelId = -1;

        public int ActualLevelJumps;

        /// <summary>
        /// Used both as the file name under Application.persistentDataPath and as the name passed
        /// to the cloud save.
        /// </summary>
        public static string SAVE_FILENAME = "rywo_save_game";

        /// <summary>
        /// Holds an ENUM_GAME_STATUS value as an int; an int field defaults to 0, which matches no
        /// member, so IsGamePaused reports true until ContinueGame sets PLAY.
        /// </summary>
        public int GameStatus;

        /// <summary>
        /// This and the following GameObject fields cache GUI lookups; each is filled on first use
        /// by its getter.
        /// </summary>
        private GameObject BuyDialog;

        private GameObject BuyDialogSkill;

        private GameObject BuyDialogCoins;

        private GameObject BlurImage;

        private GameObject BlurImage2;

        private GameObject LevelLockedDialog;

        private GameObject DailyBOnusDialog;

        private GameObject InfoDialog;

        private GameObject RateDialog;

        private GameObject ButtonPlay;

        private GameObject ButtonOptions;

        private GameObject ButtonFacebook;

        private GameObject ButtonAch;

        private GameObject ButtonLead;

        private GameObject ButtonLike;

        private GameObject ButtonLevelBack;

        private GameObject GameTitle;

        private GameObject ContainerLevelSelect;

        public int ActualMenuPosition;

        private PlayServices playServices;

        private string log;

        /// <summary>
        /// Stops AddScoreCoin from starting a new shake on the score text while one is still
        /// running; the tween's completion callback clears it.
        /// </summary>
        private bool scoreTextIsShaking;

        public bool adsShowingInProgress;

        public enum ENUM_GAME_STATUS
        {
            PLAY = 1,
            PAUSE = 2,
            INFO = 3,
            DEATH = 4
        }

        public enum ENUM_MENU_PART
        {
            MAIN = 0,
            SKILL = 1,
            PLAYER = 2,
            LEVEL = 3
        }

        /// <summary>
        /// The serialized save; null until Load has run, and almost every method below reads it.
        /// </summary>
        public PlayerData PlayerData { get; set; }

        /// <summary>
        /// Base coin values picked up in the current level, without bonuses; the two bonus totals
        /// below are kept apart from it, and nothing in this class resets any of them.
        /// </summary>
        public int LevelScore { get; set; }

        public int LevelScorePlayerBonus { get; set; }

        public int LevelScoreSkillBonus { get; set; }

        public int Lives { get; set; }

        /// <summary>
        /// For the first instance, marks it persistent and publishes it; then loads the save,
        /// prepares play services, starts the daily check in the menu scene and lays out the menu.
        /// </summary>
        private void Awake()
        {
            if (controller == null)
            {
                DontDestroyOnLoad(gameObject);
                controller = this;
            }
            else
            {
                Destroy(gameObject);
            }
            ActualItemSelected = 0;
            Application.targetFrameRate = 60;
            // Load must come before GetPlayServices, which reads PlayerData.ConnectedToGooglePlay.
            Load();
            GetPlayServices();
            // The daily bonus and rating checks only run when the menu scene is the active one.
            if (PlayerData != null && SceneManager.GetActiveScene().name == "scene_menu")
            {
                StartCoroutine(DayCheck());
            }
            DrawMenu();
            EnableAutoRotation();
        }

        /// <summary>
        /// Writes the store prices from the Purchaser onto the three coin-pack buy buttons; the
        /// child paths must match the dialog's hierarchy, since a missing one makes Find return
        /// null.
        /// </summary>
        public void InitProducts()
        {
            Purchaser purchaser = GetDialogCoins().transform.Find("ShopItems").GetComponent<Purchaser>();
            GetDialogCoins().transform.Find("ShopItems/ScrollHorizontal/List/Item_2000/ButtonBuy/Text").GetComponent<TMPro.TextMeshProUGUI>().text = purchaser.GetProductPrice(Purchaser.PRODUCT_COINT_SMALL);
            GetDialogCoins().transform.Find("ShopItems/ScrollHorizontal/List/Item_10000/ButtonBuy/Text").GetComponent<TMPro.TextMeshProUGUI>().text = purchaser.GetProductPrice(Purchaser.PRODUCT_COINT_MEDIUM);
            GetDialogCoins().transform.Find("ShopItems/ScrollHorizontal/List/Item_100000/ButtonBuy/Text").GetComponent<TMPro.TextMeshProUGUI>().text = purchaser.GetProductPrice(Purchaser.PRODUCT_COINT_BIG);
        }

        private void Start()
        {
        }

        private void Update()
        {
        }

        /// <summary>
        /// Turns off the landscape autorotation flags and forces landscape-left; EnableAutoRotation
        /// sets the same flags back on while also requesting landscape-left.
        /// </summary>
        public void DisableAutoRotation()
        {
            Screen.autorotateToLandscapeLeft = false;
            Screen.autorotateToLandscapeRight = false;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }

        public void EnableAutoRotation()
        {
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }

        /// <summary>
        /// Fallback lookup for objects GameObject.Find cannot see because they are inactive: it
        /// walks every descendant of the parent, inactive ones included, and returns the first
        /// whose name matches, or null. The parent itself must be active and found, otherwise the
        /// call on it throws.
        /// </summary>
        private GameObject GetFromParent(string parentName, string objectName)
        {
            GameObject parent = GameObject.Find(parentName);
            UnityEngine.Transform[] componentsInChildren = parent.GetComponentsInChildren<UnityEngine.Transform>(true);
            foreach (UnityEngine.Transform child in componentsInChildren)
            {
                if (child.name == objectName)
                {
                    return child.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Cached lookup: Unity's null check is also true for a destroyed object, so after a scene
        /// change the cache refills. The direct path only finds an active dialog, so an inactive
        /// one is found through GetFromParent.
        /// </summary>
        public GameObject GetDialogBuy()
        {
            if (BuyDialog == null)
            {
                BuyDialog = GameObject.Find("/GUI/BuyDialog");
                if (BuyDialog == null)
                {
                    BuyDialog = GetFromParent("/GUI", "BuyDialog");
                }
            }
            return BuyDialog;
        }

        public GameObject GetDialogSkill()
        {
            if (BuyDialogSkill == null)
            {
                BuyDialogSkill = GameObject.Find("/GUI/BuyDialog_Skill");
                if (BuyDialogSkill == null)
                {
                    BuyDialogSkill = GetFromParent("/GUI", "BuyDialog_Skill");
                }
            }
            return BuyDialogSkill;
        }

        public GameObject GetDialogCoins()
        {
            if (BuyDialogCoins == null)
            {
                BuyDialogCoins = GameObject.Find("/GUI/BuyDialog_Coins");
                if (BuyDialogCoins == null)
                {
                    BuyDialogCoins = GetFromParent("/GUI", "BuyDialog_Coins");
                }
            }
            return BuyDialogCoins;
        }

        public GameObject GetBlur()
        {
            if (BlurImage == null)
            {
                BlurImage = GameObject.Find("/GUI/ImageBlurGb");
                if (BlurImage == null)
                {
                    BlurImage = GetFromParent("/GUI", "ImageBlurGb");
                }
            }
            return BlurImage;
        }

        public GameObject GetBlur2()
        {
            if (BlurImage2 == null)
            {
                BlurImage2 = GameObject.Find("/GUI/ImageBlurGb2");
                if (BlurImage2 == null)
                {
                    BlurImage2 = GetFromParent("/GUI", "ImageBlurGb2");
                }
            }
            return BlurImage2;
        }

        public GameObject GetLevelLockedDialog()
        {
            if (LevelLockedDialog == null)
            {
                LevelLockedDialog = GameObject.Find("/GUI/UnlockLevelDialog");
                if (LevelLockedDialog == null)
                {
                    LevelLockedDialog = GetFromParent("/GUI", "UnlockLevelDialog");
                }
            }
            return LevelLockedDialog;
        }

        /// <summary>
        /// Same pattern as the dialog getters, but searching under the main menu object.
        /// </summary>
        public GameObject GetButtonPlay()
        {
            if (ButtonPlay == null)
            {
                ButtonPlay = GameObject.Find("/GUI/MainMenu/ButtonPlay");
                if (ButtonPlay == null)
                {
                    ButtonPlay = GetFromParent("/GUI/MainMenu", "ButtonPlay");
                }
            }
            return ButtonPlay;
        }

        /// <summary>
        /// Not cached and with no fallback, so it returns null whenever the tip text is inactive or
        /// absent.
        /// </summary>
        public GameObject GetTextTip()
        {
            return GameObject.Find("/GUI/MainMenu/TextTip");
        }

        /// <summary>
        /// This and the getters down to GetGameTitle have no inactive fallback: if the object is
        /// inactive at the first call they return null, and the next call tries again.
        /// </summary>
        public GameObject GetButtonOptions()
        {
            if (ButtonOptions == null)
            {
                ButtonOptions = GameObject.Find("/GUI/MainMenu/ButtonOptions");
            }
            return ButtonOptions;
        }

        public GameObject GetButtonFacebook()
        {
            if (ButtonFacebook == null)
            {
                ButtonFacebook = GameObject.Find("/GUI/MainMenu/ButtonFb");
            }
            return ButtonFacebook;
        }

        public GameObject GetButtonAch()
        {
            if (ButtonAch == null)
            {
                ButtonAch = GameObject.Find("/GUI/MainMenu/ButtonAch");
            }
            return ButtonAch;
        }

        public GameObject GetButtonLead()
        {
            if (ButtonLead == null)
            {
                ButtonLead = GameObject.Find("/GUI/MainMenu/ButtonLead");
            }
            return ButtonLead;
        }

        public GameObject GetButtonLike()
        {
            if (ButtonLike == null)
            {
                ButtonLike = GameObject.Find("/GUI/MainMenu/ButtonLike");
            }
            return ButtonLike;
        }

        public GameObject GetButtonLevelSelectBack()
        {
            if (ButtonLevelBack == null)
            {
                ButtonLevelBack = GameObject.Find("/GUI/LevelSelect/BackButton");
            }
            return ButtonLevelBack;
        }

        public GameObject GetContainelLevelSelect()
        {
            if (ContainerLevelSelect == null)
            {
                ContainerLevelSelect = GameObject.Find("/GUI/LevelSelect/LevelScrollContainer");
            }
            return ContainerLevelSelect;
        }

        public GameObject GetGameTitle()
        {
            if (GameTitle == null)
            {
                GameTitle = GameObject.Find("/GUI/MainMenu/GameTitle");
            }
            return GameTitle;
        }

        public GameObject GetDailyBonusDialog()
        {
            if (DailyBOnusDialog == null)
            {
                DailyBOnusDialog = GameObject.Find("/GUI/DailyBonus");
                if (DailyBOnusDialog == null)
                {
                    DailyBOnusDialog = GetFromParent("/GUI", "DailyBonus");
                }
            }
            return DailyBOnusDialog;
        }

        public GameObject GetInfoDialog()
        {
            if (InfoDialog == null)
            {
                InfoDialog = GameObject.Find("/GUI/InfoDialog");
                if (InfoDialog == null)
                {
                    InfoDialog = GetFromParent("/GUI", "InfoDialog");
                }
            }
            return InfoDialog;
        }

        public GameObject GetRateDialog()
        {
            if (RateDialog == null)
            {
                RateDialog = GameObject.Find("/GUI/RatingDialog");
                if (RateDialog == null)
                {
                    RateDialog = GetFromParent("/GUI", "RatingDialog");
                }
            }
            return RateDialog;
        }

        /// <summary>
        /// Hides each dialog whose MenuHandler is not marked open, then, if MenuPart asks for the
        /// level view, hides the main-menu items and opens the level selection. Nothing happens in
        /// the game or loading scenes.
        /// </summary>
        public void DrawMenu()
        {
            if (SceneManager.GetActiveScene().name == "scene_game" || SceneManager.GetActiveScene().name == "loading")
            {
                return;
            }
            if (!GetDialogSkill().GetComponent<MenuHandler>().IsOpen)
            {
                GetDialogSkill().SetActive(false);
            }
            if (!GetDialogCoins().GetComponent<MenuHandler>().IsOpen)
            {
                GetDialogCoins().SetActive(false);
            }
            if (!GetDialogBuy().GetComponent<MenuHandler>().IsOpen)
            {
                GetDialogBuy().SetActive(false);
            }
            if (!GetInfoDialog().GetComponent<MenuHandler>().IsOpen)
            {
                GetInfoDialog().SetActive(false);
            }
            if (MenuPart == (int)ENUM_MENU_PART.SKILL)
            {
            }
            if (MenuPart == (int)ENUM_MENU_PART.PLAYER)
            {
            }
            // Only the LEVEL part changes the layout here, and it applies once, because MenuPart
            // is set back to MAIN right after.
            if (MenuPart == (int)ENUM_MENU_PART.LEVEL)
            {
                GetButtonPlay().SetActive(false);
                GetButtonOptions().SetActive(false);
                GetButtonFacebook().SetActive(false);
                GetButtonAch().SetActive(false);
                GetButtonLike().SetActive(false);
                GetButtonLead().SetActive(false);
                GetGameTitle().SetActive(false);
                GetTextTip().SetActive(false);
                GetButtonLevelSelectBack().GetComponent<MenuHandler>().IsOpen = true;
                GetContainelLevelSelect().GetComponent<MenuHandler>().IsOpen = true;
            }
            MenuPart = (int)ENUM_MENU_PART.MAIN;
        }

        public void PauseGame()
        {
            GameStatus = (int)GameController.ENUM_GAME_STATUS.PAUSE;
        }

        public void ContinueGame()
        {
            GameStatus = (int)GameController.ENUM_GAME_STATUS.PLAY;
        }

        /// <summary>
        /// Any status other than PLAY counts as paused, including PAUSE, INFO, DEATH and the
        /// initial 0.
        /// </summary>
        public bool IsGamePaused()
        {
            return GameStatus != (int)GameController.ENUM_GAME_STATUS.PLAY;
        }

        /// <summary>
        /// Shows the info title and text and hides the error pair, then opens the dialog through
        /// its MenuHandler; ShowError below does the reverse with the same four children.
        /// </summary>
        public void ShowInfo(string message)
        {
            GameObject infoDialog = GetInfoDialog();
            infoDialog.transform.Find("Text_Info").gameObject.SetActive(true);
            infoDialog.transform.Find("Title_Info").gameObject.SetActive(true);
            infoDialog.transform.Find("Title_Error").gameObject.SetActive(false);
            infoDialog.transform.Find("Text_Error").gameObject.SetActive(false);
            infoDialog.transform.Find("Text_Info").GetComponent<Text>().text = message;
            infoDialog.GetComponent<MenuHandler>().IsOpen = true;
        }

        public void ShowError(string message)
        {
            GameObject infoDialog = GetInfoDialog();
            infoDialog.transform.Find("Text_Info").gameObject.SetActive(false);
            infoDialog.transform.Find("Title_Info").gameObject.SetActive(false);
            infoDialog.transform.Find("Title_Error").gameObject.SetActive(true);
            infoDialog.transform.Find("Text_Error").gameObject.SetActive(true);
            infoDialog.transform.Find("Text_Error").GetComponent<Text>().text = message;
            infoDialog.GetComponent<MenuHandler>().IsOpen = true;
        }

        /// <summary>
        /// Writes the whole PlayerData to the local file, replacing any earlier file, and then,
        /// only when requested and the player is connected, asks play services to save it to the
        /// cloud.
        /// </summary>
        public void Save(bool toCloud = false)
        {
            // Called first so the stored total playing time includes the current session.
            PlayerData.UpdateTotalPlayingTime();
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            FileStream fileStream = File.Create(Application.persistentDataPath + "/" + SAVE_FILENAME);
            binaryFormatter.Serialize(fileStream, PlayerData);
            fileStream.Close();
            if (PlayerData.ConnectedToGooglePlay && toCloud)
            {
                GetPlayServices().SaveToCloud(SAVE_FILENAME);
            }
        }

        /// <summary>
        /// Reads the save if the file exists, otherwise creates fresh data; in both cases the
        /// result is written straight back, so the file exists after this call returns.
        /// </summary>
        public void Load()
        {
            if (File.Exists(Application.persistentDataPath + "/" + SAVE_FILENAME))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                FileStream fileStream = File.Open(Application.persistentDataPath + "/" + SAVE_FILENAME, FileMode.Open);
                PlayerData = (PlayerData)binaryFormatter.Deserialize(fileStream);
                if (PlayerData.ConnectedToGooglePlay)
                {
                    GetPlayServices().LoadFromCloud();
                }
                PlayerData.SetLoadedTime();
                fileStream.Close();
                // Migration and free grants run before the write-back so their changes are stored
                // at once.
                HandleDifferentSaves();
                AddFreeStuff();
                Save(false);
            }
            else
            {
                InitPlayerData();
                Save(false);
            }
            if (PlayerData.ConnectedToGooglePlay)
            {
                GetPlayServices().LoadFromCloud();
            }
        }

        /// <summary>
        /// Upgrades passed-level lists from older saves by adding the ids that older levels map to.
        /// A save with no version runs both blocks, and the second sees ids added by the first:
        /// PassedLevels [1] becomes [1, 4] and then [1, 4, 8].
        /// </summary>
        private void HandleDifferentSaves()
        {
            if (string.IsNullOrEmpty(PlayerData.SaveVersion) || PlayerData.SaveVersion == "1.0.0")
            {
                if (controller.PlayerData.PassedLevels.Exists((int x) => x == 1))
                {
                    controller.PlayerData.PassedLevels.Add(4);
                }
                if (controller.PlayerData.PassedLevels.Exists((int x) => x == 2))
                {
                    controller.PlayerData.PassedLevels.Add(5);
                }
                if (controller.PlayerData.PassedLevels.Exists((int x) => x == 3))
                {
                    controller.PlayerData.PassedLevels.Add(6);
                }
            }
            // For a save at version 1.0.1 only this block runs; one that had passed level 3 gains
            // 7.
            if (string.IsNullOrEmpty(PlayerData.SaveVersion) || PlayerData.SaveVersion == "1.0.1")
            {
                if (controller.PlayerData.PassedLevels.Exists((int x) => x == 2))
                {
                    controller.PlayerData.PassedLevels.Add(6);
                }
                if (controller.PlayerData.PassedLevels.Exists((int x) => x == 3))
                {
                    controller.PlayerData.PassedLevels.Add(7);
                }
                if (controller.PlayerData.PassedLevels.Exists((int x) => x == 4))
                {
                    controller.PlayerData.PassedLevels.Add(8);
                }
                if (controller.PlayerData.PassedLevels.Exists((int x) => x == 5))
                {
                    controller.PlayerData.PassedLevels.Add(9);
                }
            }
            // Stamping the current app version makes later loads skip both blocks, unless the app
            // version is itself one of those strings.
            PlayerData.SaveVersion = Application.version;
        }

        /// <summary>
        /// Grants every level whose unlock price is 0 and every item marked free, skipping ids
        /// already owned, so running it on each load adds only content that is new or newly free.
        /// </summary>
        private void AddFreeStuff()
        {
            foreach (LevelData level in LevelDataHandler.Levels)
            {
                if (level.PriceToUnlock == 0 && !PlayerData.PurchasedLevels.Contains(level.ID))
                {
                    PlayerData.PurchasedLevels.Add(level.ID);
                }
            }
            foreach (ItemData item in ItemDataHandler.Items)
            {
                if (item.IsFree && !PlayerData.PurchasedItems.Contains(item.Id))
                {
                    PlayerData.PurchasedItems.Add(item.Id);
                }
            }
        }

        /// <summary>
        /// Resets PlayerData to a new-player state, reusing the existing object if there is one;
        /// fields not set here keep their values.
        /// </summary>
        public void InitPlayerData()
        {
            if (PlayerData == null)
            {
                PlayerData = new PlayerData();
            }
            PlayerData.PurchasedLevels = new List<int>();
            PlayerData.PurchasedItems = new List<int>();
            PlayerData.PurchasedProducts = new List<string>();
            // Must follow the creation of the purchase lists, which AddFreeStuff adds to.
            AddFreeStuff();
            PlayerData.PurchasedJumpLevel = 0;
            PlayerData.PurchasedBonusLevel = 0;
            PlayerData.PurchasedMagnetLevel = 0;
            PlayerData.PurchasedMaxLivesLevel = 0;
            // Stores the full time rather than the date, so the first DayCheck on the same day
            // sees a negative span under one day, whose Days is 0, and gives no bonus.
            PlayerData.LastTimePlayed = DateTime.Now;
            PlayerData.DailyBonusChain = 0;
            PlayerData.Coins = 100;
            PlayerData.CoinsCollected = 0;
            PlayerData.Jumps = 0;
            PlayerData.PassedLevels = new List<int>();
            PlayerData.SoundEnabled = true;
            PlayerData.MusicEnabled = true;
            PlayerData.UseJoystick = false;
            PlayerData.SaveVersion = Application.version;
        }

        /// <summary>
        /// Creates the play services object once, and on every call authenticates it again when the
        /// save says the player is connected; PlayerData must already be loaded.
        /// </summary>
        public PlayServices GetPlayServices()
        {
            if (playServices == null)
            {
                playServices = new PlayServices();
            }
            if (PlayerData.ConnectedToGooglePlay)
            {
                Debug.Log("Player is connected to GooglePlay. Authenticating ...");
                playServices.Authenticate();
            }
            else
            {
                Debug.Log("Player is not connected to GooglePlay.");
            }
            return playServices;
        }

        /// <summary>
        /// Failures show in the error dialog instead of propagating.
        /// </summary>
        public void SignInToGooglePlay()
        {
            try
            {
                GetPlayServices().SignIn();
            }
            catch (Exception ex)
            {
                controller.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Shows the error and logs any inner exception, then rethrows, so callers still see the
        /// failure.
        /// </summary>
        public void ConnectToGooglePlay()
        {
            try
            {
                GetPlayServices().Authenticate();
                if (GetPlayServices().Authenticated)
                {
                }
            }
            catch (Exception ex)
            {
                controller.ShowError(ex.Message);
                if (ex.InnerException != null)
                {
                    Debug.Log(ex.InnerException.Message);
                    Debug.Log(ex.InnerException.StackTrace);
                }
                throw ex;
            }
        }

        /// <summary>
        /// The connected flag is cleared and saved only if signing off does not throw.
        /// </summary>
        public void DisconnectFromGooglePlay()
        {
            try
            {
                GetPlayServices().SignOff();
                PlayerData.ConnectedToGooglePlay = false;
                Save(false);
            }
            catch (Exception ex)
            {
                controller.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Credits a coin pickup: the base value goes to both the wallet and LevelScore, while item
        /// and skill bonuses go to the wallet and their own totals. For a Big coin with an item
        /// PlusCoins of 1.5 and bonus level 3: base 15, player bonus Ceiling(7.5) = 8, skill bonus
        /// Ceiling(4.5) = 5, so Coins grows by 28 and 28 is returned.
        /// </summary>
        internal int AddScoreCoin(CoinHandler.Size coinSize)
        {
            int scoreCoin = GetScoreCoin(coinSize);
            PlayerData.Coins += scoreCoin;
            LevelScore += scoreCoin;
            int playerBonus = GetPlayerBonus(scoreCoin);
            int skillBonus = GetSkillBonus(scoreCoin);
            LevelScorePlayerBonus += playerBonus;
            LevelScoreSkillBonus += skillBonus;
            PlayerData.Coins += playerBonus + skillBonus;
            // Counts pickups, not coin value.
            PlayerData.CoinsCollected++;
            // Only one shake runs at a time; pickups during it still score but do not shake.
            if (!scoreTextIsShaking)
            {
                PlayController.controller.ScoreText.transform.DOShakePosition(0.3f, 20f).OnComplete(delegate
                {
                    scoreTextIsShaking = false;
                });
                scoreTextIsShaking = true;
            }
            return scoreCoin + playerBonus + skillBonus;
        }

        /// <summary>
        /// Small gives 5, Medium 10, Big 15; any other size scores 0.
        /// </summary>
        internal int GetScoreCoin(CoinHandler.Size coinSize)
        {
            if (coinSize == CoinHandler.Size.Small)
            {
                return 5;
            }
            if (coinSize == CoinHandler.Size.Medium)
            {
                return 10;
            }
            if (coinSize == CoinHandler.Size.Big)
            {
                return 15;
            }
            return 0;
        }

        /// <summary>
        /// Adds straight to the wallet, with no bonuses and no change to LevelScore.
        /// </summary>
        internal void AddScore(int value)
        {
            PlayerData.Coins += value;
        }

        /// <summary>
        /// Adds 10 percent per purchased bonus level from 1 to 5, rounded up, so level 1 on a Small
        /// coin gives Ceiling(0.5) = 1; any other level gives 0.
        /// </summary>
        internal int GetSkillBonus(int value)
        {
            if (PlayerData.PurchasedBonusLevel == 1)
            {
                return Convert.ToInt32(Math.Ceiling(value * 0.1f));
            }
            if (PlayerData.PurchasedBonusLevel == 2)
            {
                return Convert.ToInt32(Math.Ceiling(value * 0.2f));
            }
            if (PlayerData.PurchasedBonusLevel == 3)
            {
                return Convert.ToInt32(Math.Ceiling(value * 0.3f));
            }
            if (PlayerData.PurchasedBonusLevel == 4)
            {
                return Convert.ToInt32(Math.Ceiling(value * 0.4f));
            }
            if (PlayerData.PurchasedBonusLevel == 5)
            {
                return Convert.ToInt32(Math.Ceiling(value * 0.5f));
            }
            return 0;
        }

        /// <summary>
        /// Extra coins from the selected item's PlusCoins multiplier, rounded up: 1 gives nothing,
        /// 1.5 on 10 gives 5. ActualItemSelected must match an item id, since Find returns null
        /// otherwise.
        /// </summary>
        internal int GetPlayerBonus(int score)
        {
            ItemData itemData = ItemDataHandler.Items.Find((ItemData x) => x.Id == controller.ActualItemSelected);
            return Convert.ToInt32(Math.Ceiling(score * (itemData.PlusCoins - 1f)));
        }

        /// <summary>
        /// One life plus one per purchased level, so level 2 gives 3.
        /// </summary>
        internal int GetMaxLives()
        {
            return 1 + PlayerData.PurchasedMaxLivesLevel;
        }

        /// <summary>
        /// The jump multiplier grows 5 percent per purchased level from 1 to 5, so level 3 gives
        /// 1.15; any other level gives 1.
        /// </summary>
        internal float GetSkillJump()
        {
            if (PlayerData.PurchasedJumpLevel == 1)
            {
                return 1.05f;
            }
            if (PlayerData.PurchasedJumpLevel == 2)
            {
                return 1.1f;
            }
            if (PlayerData.PurchasedJumpLevel == 3)
            {
                return 1.15f;
            }
            if (PlayerData.PurchasedJumpLevel == 4)
            {
                return 1.2f;
            }
            if (PlayerData.PurchasedJumpLevel == 5)
            {
                return 1.25f;
            }
            return 1f;
        }

        internal void AddJump()
        {
            ActualLevelJumps++;
        }

        /// <summary>
        /// Runs the rating prompt, then compares today's date with the last play date to advance,
        /// keep or reset the daily bonus chain, showing the bonus dialog when exactly one day has
        /// passed. The coins themselves are added later by AddDailyCoins.
        /// </summary>
        public IEnumerator DayCheck()
        {
            yield return new WaitForSeconds(0.2f);
            GetRateDialog().GetComponent<Rater>().showAPIRaterFinalX();
            // An unset date means the check has never run: start from today with an empty chain
            // and no bonus.
            if (PlayerData.LastTimePlayed == DateTime.MinValue)
            {
                PlayerData.LastTimePlayed = DateTime.Now.Date;
                PlayerData.DailyBonusChain = 0;
                Save(false);
                GetRateDialog().GetComponent<Rater>().showAPIRaterFinalX();
                yield break;
            }
            // Dates stored here are at midnight, so Days counts calendar days; a stored date ahead
            // of today gives a negative count, which leaves the chain as it was.
            TimeSpan timeSpan = DateTime.Now.Date.Subtract(PlayerData.LastTimePlayed);
            PlayerData.LastTimePlayed = DateTime.Now.Date;
            if (timeSpan.Days != 0)
            {
                if (timeSpan.Days == 1)
                {
                    // The chain wraps after day 7: 7 becomes 0 and then 1 on the next consecutive
                    // day.
                    if (PlayerData.DailyBonusChain == 7)
                    {
                        Debug.Log("Chain Reset 7");
                        PlayerData.DailyBonusChain = 0;
                    }
                    PlayerData.DailyBonusChain++;
                    for (int i = 1; i < 8; i++)
                    {
                        // Labels Day1 to Day7 with the translated word and the day number.
                        controller.GetDailyBonusDialog().transform.Find("Days/Day" + i + "/DayText").GetComponent<TMPro.TextMeshProUGUI>().text = LeanLocalization.GetTranslationText("Day") + " " + i.ToString();
                    }
                    controller.GetDailyBonusDialog().GetComponent<MenuHandler>().IsOpen = true;
                    // Highlights the day matching the chain, which is 1 to 7 at this point.
                    controller.GetDailyBonusDialog().transform.Find("Days/Day" + PlayerData.DailyBonusChain).GetComponent<Image>().enabled = true;
                    controller.GetDailyBonusDialog().transform.Find("Recieved").GetComponent<TMPro.TextMeshProUGUI>().text = string.Format(LeanLocalization.GetTranslationText("DailyBonusRecieved"), GetDailyBonusValue());
                    // Invoke calls the method by name on MyUnityAds one second later, so renaming
                    // that method breaks this call without a compile error.
                    controller.GetDailyBonusDialog().transform.Find("ButtonDouble").GetComponent<MyUnityAds>().Invoke("CheckAdsAvailability", 1f);
                    controller.GetBlur().GetComponent<MenuHandler>().IsOpen = true;
                }
                // A gap of two or more days drops the chain to 0 without any bonus.
                if (timeSpan.Days > 1)
                {
                    Debug.Log("Chain Reset");
                    PlayerData.DailyBonusChain = 0;
                }
            }
            Save(false);
        }

        /// <summary>
        /// Pays the bonus for the current chain value, so it relies on DayCheck having advanced the
        /// chain first.
        /// </summary>
        public void AddDailyCoins()
        {
            int dailyBonusValue = GetDailyBonusValue();
            AddScore(dailyBonusValue);
            ShakeScore();
            Save(false);
        }

        /// <summary>
        /// Looks up CoinText by name each time and always shakes it, unlike the guarded shake in
        /// AddScoreCoin; it still sets the shared flag that the tween clears.
        /// </summary>
        public void ShakeScore()
        {
            GameObject.Find("CoinText").gameObject.transform.DOShakePosition(0.3f, 20f).OnComplete(delegate
            {
                scoreTextIsShaking = false;
            });
            scoreTextIsShaking = true;
        }

        /// <summary>
        /// Maps chain days 1 to 7 onto the table, day 1 giving 50 and day 7 giving 700; 0 or
        /// anything outside 1 to 7 gives 0.
        /// </summary>
        public int GetDailyBonusValue()
        {
            int[] dailyBonuses = new int[7]
            {
            50,
            200,
            300,
            400,
            500,
            600,
            700
            };
            if (PlayerData.DailyBonusChain > 0 && PlayerData.DailyBonusChain <= 7)
            {
                return dailyBonuses[PlayerData.DailyBonusChain - 1];
            }
            return 0;
        }
    }
}
