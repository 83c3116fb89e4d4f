/*
 * Handles the Escape key each frame according to the current menu screen. On the main screen it
 * either closes an open settings dialog through its button or shows the quit dialog while the blur
 * overlay is closed. On the skill, player or level screens it fires that screen's button instead,
 * also only while the blur is closed.
 */
using UnityEngine;
using UnityEngine.UI;
using sk.mimevia.rywo;
using sk.mimevia.rywo.menu;

public class QuitGameHandler : MonoBehaviour
{
    public GameObject QuitGameDialog;
    public GameObject SettingsDialog;
    public GameObject Blur, ButtonSettings, ButtonSkills, ButtonPlayer, ButtonLevels;

    private MenuHandler settingsHandler, blurHandler;

    void Awake() {
        // Caches both MenuHandlers once, so SettingsDialog and Blur must be assigned before Awake
        // runs; Update reads both on every Escape press.
        if (settingsHandler == null) {
            settingsHandler = SettingsDialog.GetComponent<MenuHandler>();
        }

        if (blurHandler == null) {
            blurHandler = Blur.GetComponent<MenuHandler>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GameController.controller.ActualMenuPosition == (int)GameController.ENUM_MENU_PART.MAIN)
            {
                if (settingsHandler.IsOpen)
                {
                    // Fires the settings button's click handlers while the dialog is open, then
                    // returns so the same press cannot also show the quit dialog.
                    ButtonSettings.GetComponent<Button>().onClick.Invoke();
                    return;
                }
                else
                {
                    if (!blurHandler.IsOpen)
                    {
                        QuitGameDialog.SetActive(true);                       
                    }
                }
            }

            // While the blur overlay is open, Escape does nothing on these screens; otherwise it
            // fires the button that belongs to the current screen.
            if (!blurHandler.IsOpen)
            {
                if (GameController.controller.ActualMenuPosition == (int)GameController.ENUM_MENU_PART.SKILL)
                {
                    ButtonSkills.GetComponent<Button>().onClick.Invoke();
                }
                if (GameController.controller.ActualMenuPosition == (int)GameController.ENUM_MENU_PART.PLAYER)
                {
                    ButtonPlayer.GetComponent<Button>().onClick.Invoke();
                }
                if (GameController.controller.ActualMenuPosition == (int)GameController.ENUM_MENU_PART.LEVEL)
                {
                    ButtonLevels.GetComponent<Button>().onClick.Invoke();
                }
            }
        }
    }
}
