/*
 * Runs one level session. It sets up the on-screen controls, the background and the HUD texts,
 * resets score and lives, and reacts to death and level completion through shared state on
 * sk.mimevia.rywo.GameController.controller. PlayerDeath and LevelFinished both change GameStatus,
 * play a sound and a particle effect, and open popups through MenuHandler. A death with lives left
 * moves the player to lastCheckPoint; a death with no lives left opens a failed popup that shows
 * either its ReviveSection or its GameButtons. Popups, particle systems and controls are looked up
 * by scene path on first use and then cached in fields.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class PlayController : MonoBehaviour {
    /// <summary>
    /// Set by the first instance's Awake. Any later instance destroys its own GameObject, so other
    /// code reaches the surviving instance through this static field.
    /// </summary>
    public static PlayController controller;

    public GameObject playerGO;
    public GameObject MainCamera;

    public GameObject ScoreText;
    public GameObject LivesText;
    public GameObject lifeLostPopup;
    public GameObject levelStartupPopup;
    public GameObject levelFinishedPopup;
    /// <summary>
    /// Respawn position used by GoToLastCheckpoint. It is read through the static controller, so
    /// the first instance's value is the one used.
    /// </summary>
    public GameObject lastCheckPoint;

    public AudioClip soundWin;
    public AudioClip soundLose;
    public GameObject prefabCoinPreLoad;

    /// <summary>
    /// When true, a final death shows the failed popup's GameButtons instead of ReviveSection and
    /// starts no countdown.
    /// </summary>
    public bool isLastCheckPointStart = false;

    /// <summary>
    /// Filled by the GetOnScreenControler lookups and null until an object is found.
    /// </summary>
    private GameObject OnScreenController = null;
    private GameObject OnScreenControllerFire = null;
    private GameObject PsWin;
    private GameObject PsLose;
    private AudioSource audioSource;
    private TextMeshProUGUI textScore;
    private TextMeshProUGUI textLives;

    private void Awake() {
        if (controller == null) {
            controller = this;
        } else {
            // Destroy takes effect at the end of the frame, so a duplicate still runs
            // TurnOffParticles below.
            Destroy(this.gameObject);
        }

        // Both effects start stopped with looping off, so they only appear when PlayerDeath or
        // LevelFinished turn looping on and play them.
        TurnOffParticles();
    }

    void Start() {
        GetOnScreenControlerGO();
        GetOnScreenControlerFireGO();
        TurnOffParticles();

        // The joystick and the fire button show only when the saved setting selects on-screen
        // controls, and the startup popup text below follows the same setting.
        this.OnScreenController.SetActive(sk.mimevia.rywo.GameController.controller.PlayerData.UseJoystick);
        this.OnScreenControllerFire.SetActive(sk.mimevia.rywo.GameController.controller.PlayerData.UseJoystick);

        TextMeshProUGUI levelTextBody = GameObject.Find("GUI/LevelStartPopup/Text_Body").GetComponent<TextMeshProUGUI>();

        if (sk.mimevia.rywo.GameController.controller.PlayerData.UseJoystick) {
            levelTextBody.text = Lean.Localization.LeanLocalization.GetTranslationText("ControlsScreen");
        } else {
            levelTextBody.text = Lean.Localization.LeanLocalization.GetTranslationText("ControlsTilt");
        }

        this.textScore = this.ScoreText.GetComponent<TextMeshProUGUI>();
        this.textLives = this.LivesText.GetComponent<TextMeshProUGUI>();

        SetBackGround();

        this.audioSource = GetComponent<AudioSource>();

        // PRELOAD SOUND FOR PLAY THE FIRST IN GAME, NEWBIE GUID
        this.prefabCoinPreLoad.GetComponent<AudioSource>().PlayOneShot(this.prefabCoinPreLoad.GetComponent<AudioSource>().clip, 0);
        // Volume 0 keeps the preload silent, and the object is removed 3 seconds later.
        Destroy(this.prefabCoinPreLoad, 3f);

        // Must run after textScore and textLives are cached, because NewGame calls UpdateGuiTexts.
        this.NewGame();
    }

    private void SetBackGround() {
        // Takes the level whose ID equals ActualLevelId and loads the Resources sprite named "bg"
        // plus its BgId. For example, BgId 2 loads bg2.
        sk.mimevia.rywo.player.LevelData levelData = LevelDataHandler.Levels.Find(x => x.ID == sk.mimevia.rywo.GameController.controller.ActualLevelId);
        Sprite sprite = Resources.Load<Sprite>("bg" + levelData.BgId);
        GameObject.Find("Background/BG").GetComponent<SpriteRenderer>().sprite = sprite;
    }

    void Update() {
    }

    /// <summary>
    /// Resets the three level score counters to 0, sets lives to GetMaxLives and refreshes the HUD.
    /// </summary>
    public void NewGame() {
        // INFO is set here and on level finish, DEATH on death; PlayerDeath ignores repeats
        // while DEATH is set.
        sk.mimevia.rywo.GameController.controller.GameStatus = (int)sk.mimevia.rywo.GameController.ENUM_GAME_STATUS.INFO;
        sk.mimevia.rywo.GameController.controller.LevelScore = 0;
        sk.mimevia.rywo.GameController.controller.LevelScorePlayerBonus = 0;
        sk.mimevia.rywo.GameController.controller.LevelScoreSkillBonus = 0;

        sk.mimevia.rywo.GameController.controller.Lives = sk.mimevia.rywo.GameController.controller.GetMaxLives();
        UpdateGuiTexts();
    }

    /// <summary>
    /// Closes the failed popup, moves the player to the checkpoint and opens the startup popup.
    /// GameStatus is left as it is, so PlayerDeath keeps ignoring calls until something moves the
    /// status off DEATH.
    /// </summary>
    public void GoToLastCheckpoint() {
        this.GetLevelFailedPopup().GetComponent<sk.mimevia.rywo.menu.MenuHandler>().IsOpen = false;
        playerGO.gameObject.transform.position = controller.lastCheckPoint.gameObject.transform.position;
        this.levelStartupPopup.GetComponent<sk.mimevia.rywo.menu.MenuHandler>().IsOpen = true;
    }

    /// <summary>
    /// Both ad methods request a banner only when ShowAdsInGame is true. In-game uses a standard
    /// banner with true as the second argument, and the pause menu uses a medium rectangle with
    /// false.
    /// </summary>
    public void ShowGameAd() {
        if (sk.mimevia.rywo.GameController.controller.PlayerData.ShowAdsInGame()) {
            this.gameObject.GetComponent<GoogleMobileAdsScript>().RequestBanner(GoogleMobileAds.Api.AdSize.Banner, true);
        } else {
            Debug.Log("ads disabled: " + sk.mimevia.rywo.GameController.controller.PlayerData.ShowAdsInGame());
        }
    }

    public void ShowPauseMenuAd() {
        if (sk.mimevia.rywo.GameController.controller.PlayerData.ShowAdsInGame()) {
            this.gameObject.GetComponent<GoogleMobileAdsScript>().RequestBanner(GoogleMobileAds.Api.AdSize.MediumRectangle, false);
        } else {
            Debug.Log("ads disabled: " + sk.mimevia.rywo.GameController.controller.PlayerData.ShowAdsInGame());
        }
    }

    public void HideAdMobAdd() {
        this.gameObject.GetComponent<GoogleMobileAdsScript>().HideAd();
    }
    
    public void PlayerDeath() {
        // Calls made while GameStatus is already DEATH return at once, so one death costs at most
        // one life.
        if (sk.mimevia.rywo.GameController.controller.GameStatus == (int)sk.mimevia.rywo.GameController.ENUM_GAME_STATUS.DEATH) {
            return;
        }

        if (sk.mimevia.rywo.GameController.controller.PlayerData.SoundEnabled) {
            if (this.soundLose != null) {
                audioSource.PlayOneShot(soundLose, 0.8f);
            }
        }

        sk.mimevia.rywo.GameController.controller.GameStatus = (int)sk.mimevia.rywo.GameController.ENUM_GAME_STATUS.DEATH;

        Analytics.CustomEvent("LifeLost", new Dictionary<string, object> {
            { "level", sk.mimevia.rywo.GameController.controller.ActualLevelId },            
        });

        // With lives left, one life is taken and the player respawns. For example, Lives 1 becomes
        // 0 and the player respawns; the next death finds Lives at 0 and takes the else branch.
        if (sk.mimevia.rywo.GameController.controller.Lives > 0) {
            sk.mimevia.rywo.GameController.controller.Lives--;
            this.UpdateGuiTexts();
            this.GoToLastCheckpoint();
        } else {
            // Out of lives: the lose effect loops until TurnOffParticles stops it.
            var mainPs = this.GetPsLose().GetComponent<ParticleSystem>().main;
            mainPs.loop = true;
            this.GetPsLose().GetComponent<ParticleSystem>().Play();

            // Copies the three level score values into the BonusCoinsSection labels of the
            // finished popup.
            this.GetLevelFinishPopUp().transform.Find("BonusCoinsSection").Find("PlayerCollectedValue").GetComponent<TextMeshProUGUI>().text = sk.mimevia.rywo.GameController.controller.LevelScore.ToString();
            this.GetLevelFinishPopUp().transform.Find("BonusCoinsSection").Find("PlayerBonusValue").GetComponent<TextMeshProUGUI>().text = sk.mimevia.rywo.GameController.controller.LevelScorePlayerBonus.ToString();
            this.GetLevelFinishPopUp().transform.Find("BonusCoinsSection").Find("SkillBonusValue").GetComponent<TextMeshProUGUI>().text = sk.mimevia.rywo.GameController.controller.LevelScoreSkillBonus.ToString();

            if (this.isLastCheckPointStart) {
                this.GetLevelFailedPopup().transform.Find("ReviveSection").gameObject.SetActive(false);
                this.GetLevelFailedPopup().transform.Find("GameButtons").gameObject.SetActive(true);
                this.GetLevelFailedPopup().GetComponent<sk.mimevia.rywo.menu.MenuHandler>().IsOpen = true;
            } else {
                // Revive path: checks ad availability on the watch-video button, shows
                // ReviveSection and hides GameButtons.
                this.GetLevelFailedPopup().transform.Find("ReviveSection").Find("ButtonWatchVideo").GetComponent<MyUnityAds>().CheckAdsAvailability();
                this.GetLevelFailedPopup().transform.Find("ReviveSection").gameObject.SetActive(true);
                this.GetLevelFailedPopup().transform.Find("GameButtons").gameObject.SetActive(false);

                // The pay button is clickable only with at least 100 coins, so 99 coins leaves it
                // disabled.
                if (sk.mimevia.rywo.GameController.controller.PlayerData.Coins >= 100) {
                    this.GetLevelFailedPopup().transform.Find("ReviveSection/ButtonPayForIt").GetComponent<Button>().interactable = true;
                } else {
                    this.GetLevelFailedPopup().transform.Find("ReviveSection/ButtonPayForIt").GetComponent<Button>().interactable = false;
                }

                this.GetLevelFailedPopup().GetComponent<sk.mimevia.rywo.menu.MenuHandler>().IsOpen = true;
                // Reset is called before running is set to true.
                this.GetLevelFailedPopup().GetComponent<Countdown>().Reset();
                this.GetLevelFailedPopup().GetComponent<Countdown>().running = true;
            }
        }
    }

    /// <summary>
    /// Analytics, leaderboard and achievement reports run only the first time a level ID is added
    /// to PassedLevels. Replays skip them but still fill the popup and save.
    /// </summary>
    public void LevelFinished() {
        // The HUD is refreshed first so the coin total it shows is current.
        this.UpdateGuiTexts();

        var mainPs = this.GetPsWin().GetComponent<ParticleSystem>().main;
        mainPs.loop = true;
        this.GetPsWin().GetComponent<ParticleSystem>().Play();

        if (sk.mimevia.rywo.GameController.controller.PlayerData.SoundEnabled) {
            if (this.soundWin != null) {
                audioSource.PlayOneShot(soundWin, 0.8f);
            }
        }

        sk.mimevia.rywo.GameController.controller.GameStatus = (int)sk.mimevia.rywo.GameController.ENUM_GAME_STATUS.INFO;

        // PassedLevels may be null, so it is created before Exists is called on it.
        if (sk.mimevia.rywo.GameController.controller.PlayerData.PassedLevels == null) {
            sk.mimevia.rywo.GameController.controller.PlayerData.PassedLevels = new List<int>();
        }

        if (!sk.mimevia.rywo.GameController.controller.PlayerData.PassedLevels.Exists(x => x == sk.mimevia.rywo.GameController.controller.ActualLevelId)) {
            sk.mimevia.rywo.GameController.controller.PlayerData.PassedLevels.Add(sk.mimevia.rywo.GameController.controller.ActualLevelId);

            Analytics.CustomEvent("LevelFinished", new Dictionary<string, object> {
                { "level", sk.mimevia.rywo.GameController.controller.ActualLevelId },                
            });

            if (sk.mimevia.rywo.GameController.controller.GetPlayServices().Authenticated) {
                // Reports the highest passed level ID plus one. For example, passed IDs 0, 1 and 4
                // report 5, which matches the one-based number shown in the popup.
                Social.ReportScore(sk.mimevia.rywo.GameController.controller.PlayerData.PassedLevels.Max() + 1, "LEADERBOARD_ID_LEVELS", (bool success) => {
                    Debug.Log("Achiev: " + success);
                });
            }

            if (sk.mimevia.rywo.GameController.controller.GetPlayServices().Authenticated) {
                // Full progress (100.0) is reported for IDs 0, 3, 7, 11, 15, 19 and 23, whose
                // achievement names carry the ID plus one. Any other ID reports nothing.
                switch (sk.mimevia.rywo.GameController.controller.ActualLevelId) {
                    case 0:
                        Social.ReportProgress("ACHIEVEMENT_ID_LEVEL_1", 100.0, (bool success) => {
                            Debug.Log("Achiev: " + success);
                        });
                        break;
                    case 3:
                        Social.ReportProgress("ACHIEVEMENT_ID_LEVEL_4", 100.0, (bool success) => {
                            Debug.Log("Achiev: " + success);
                        });
                        break;
                    case 7:
                        Social.ReportProgress("ACHIEVEMENT_ID_LEVEL_8", 100.0, (bool success) => {
                            Debug.Log("Achiev: " + success);
                        });
                        break;
                    case 11:
                        Social.ReportProgress("ACHIEVEMENT_ID_LEVEL_12", 100.0, (bool success) => {
                            Debug.Log("Achiev: " + success);
                        });
                        break;
                    case 15:
                        Social.ReportProgress("ACHIEVEMENT_ID_LEVEL_16", 100.0, (bool success) => {
                            Debug.Log("Achiev: " + success);
                        });
                        break;
                    case 19:
                        Social.ReportProgress("ACHIEVEMENT_ID_LEVEL_20", 100.0, (bool success) => {
                            Debug.Log("Achiev: " + success);
                        });
                        break;
                    case 23:
                        Social.ReportProgress("ACHIEVEMENT_ID_LEVEL_24", 100.0, (bool success) => {
                            Debug.Log("Achiev: " + success);
                        });
                        break;
                }
            }
        }

        // The popup is activated before its labels are filled and IsOpen is set.
        this.GetLevelFinishPopUp().SetActive(true);

        this.GetLevelFinishPopUp().transform.Find("BonusCoinsSection").Find("PlayerCollectedValue").GetComponent<TextMeshProUGUI>().text = sk.mimevia.rywo.GameController.controller.LevelScore.ToString();
        this.GetLevelFinishPopUp().transform.Find("BonusCoinsSection").Find("PlayerBonusValue").GetComponent<TextMeshProUGUI>().text = sk.mimevia.rywo.GameController.controller.LevelScorePlayerBonus.ToString();
        this.GetLevelFinishPopUp().transform.Find("BonusCoinsSection").Find("SkillBonusValue").GetComponent<TextMeshProUGUI>().text = sk.mimevia.rywo.GameController.controller.LevelScoreSkillBonus.ToString();
        // The level is shown one-based, so ID 0 displays 1.
        this.GetLevelFinishPopUp().transform.Find("starLevel/Text_LevelValue").GetComponent<TextMeshProUGUI>().text = (sk.mimevia.rywo.GameController.controller.ActualLevelId + 1).ToString();
        this.GetLevelFinishPopUp().GetComponent<sk.mimevia.rywo.menu.MenuHandler>().IsOpen = true;

        // Saves last, after PassedLevels may have gained the current ID.
        sk.mimevia.rywo.GameController.controller.Save(true);
    }

    public void UpdateGuiTexts() {
        // The score label shows the player's total Coins, not LevelScore.
        this.textScore.text = sk.mimevia.rywo.GameController.controller.PlayerData.Coins.ToString();
        this.textLives.text = sk.mimevia.rywo.GameController.controller.Lives.ToString();
    }

    /// <summary>
    /// Walks every descendant of the named object, inactive ones included, and returns the first
    /// one whose name matches, or null. This reaches inactive popups that GameObject.Find skips,
    /// but the parent itself must be active for its own lookup to succeed.
    /// </summary>
    private GameObject GetFromParent(string parentName, string objectName) {
        GameObject go = GameObject.Find(parentName);
        Transform[] trs = go.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in trs) {
            if (t.name == objectName) {
                return t.gameObject;
            }
        }

        return null;
    }

    public GameObject GetLevelFinishPopUp() {
        // An inspector-assigned value wins. Otherwise a path lookup runs, then the GetFromParent
        // fallback, and the result is cached in the field.
        if (this.levelFinishedPopup == null) {
            this.levelFinishedPopup = GameObject.Find("/GUI/LevelFinishedPopup");

            if (this.levelFinishedPopup == null) {
                this.levelFinishedPopup = GetFromParent("/GUI", "LevelFinishedPopup");
            }
        }

        return this.levelFinishedPopup;
    }

    public GameObject GetLevelFailedPopup() {
        // Uses the same lookup order as GetLevelFinishPopUp and caches the result in
        // lifeLostPopup.
        if (this.lifeLostPopup == null) {
            this.lifeLostPopup = GameObject.Find("/GUI/LevelFailedPopup");

            if (this.lifeLostPopup == null) {
                this.lifeLostPopup = GetFromParent("/GUI", "LevelFailedPopup");
            }
        }

        return this.lifeLostPopup;
    }

    public GameObject GetOnScreenControlerGO() {
        // The result is cached once it is non-null; a failed lookup is retried on the next call.
        if (this.OnScreenController == null) {
            this.OnScreenController = GameObject.Find("GUI/Joystick");
        }

        return this.OnScreenController;
    }

    public GameObject GetOnScreenControlerFireGO() {
        if (this.OnScreenControllerFire == null) {
            this.OnScreenControllerFire = GameObject.Find("GUI/Button");
        }

        return this.OnScreenControllerFire;
    }

    public GameObject GetPsWin() {
        if (this.PsWin == null) {
            this.PsWin = GameObject.Find("GUI/PsWin");
        }

        return this.PsWin;
    }

    public GameObject GetPsLose() {
        if (this.PsLose == null) {
            this.PsLose = GameObject.Find("GUI/PsLose");
        }

        return this.PsLose;
    }

    /// <summary>
    /// Looping is turned off before Stop so neither effect carries on. Writing through the copied
    /// main module still changes each system, because the module forwards to it.
    /// </summary>
    public void TurnOffParticles() {
        var ps = this.GetPsWin().GetComponent<ParticleSystem>();
        var ps1 = this.GetPsLose().GetComponent<ParticleSystem>();
        var mainPs = ps.main;
        var mainPs1 = ps1.main;
        mainPs.loop = false;
        ps.Stop();
        mainPs1.loop = false;
        ps1.Stop();
    }
}
