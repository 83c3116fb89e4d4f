/*
 * Backs one settings toggle. The Set...OnOff methods write the toggle's new value into the player
 * data, and the Set...Toggler methods copy the stored value back onto this object's Toggle. Both
 * recolor the child "Background" image to show the on or off state, so Awake must find that child
 * before any of them runs.
 */
using UnityEngine;
using UnityEngine.UI;
using sk.mimevia.rywo;
using sk.mimevia.rywo.player;
using sk.mimevia.rywo.menu;

public class SettingsHandler : MonoBehaviour
{
    private Image backgroundImage;

    void Awake() {
        backgroundImage = this.transform.Find("Background").GetComponent<Image>();
    }

    public void SetMusicOnOff(bool value) {
        GameController.controller.PlayerData.MusicEnabled = value;
        SetColor(value);
    }

    public void SetSoundOnOff(bool value) {
        GameController.controller.PlayerData.SoundEnabled = value;
        SetColor(value);
    }

    public void SetUseJoystick(bool value) {
        GameController.controller.PlayerData.UseJoystick = value;
        SetColor(value);
    }


    /// <summary>
    /// Blue for enabled and red for disabled; backgroundImage is null until Awake has run.
    /// </summary>
    private void SetColor(bool value) {

        if (value)
        {
            backgroundImage.color = new Color32(109, 146, 255, 255);
        }
        else
        {
            backgroundImage.color = new Color32(255, 0, 0, 255);
        }
    }

    public void SetMusicToggler() {
        // Reads the stored value rather than the Toggle, so the switch and its color match the
        // player data when the panel is shown.
        this.gameObject.GetComponent<Toggle>().isOn = GameController.controller.PlayerData.MusicEnabled;
        SetColor(GameController.controller.PlayerData.MusicEnabled);
    }

    public void SetSoundToggler() {
        this.gameObject.GetComponent<Toggle>().isOn = GameController.controller.PlayerData.SoundEnabled;
        SetColor(GameController.controller.PlayerData.SoundEnabled);
    }

    public void SetUseJoystickToggler() {
        this.gameObject.GetComponent<Toggle>().isOn = GameController.controller.PlayerData.UseJoystick;
        SetColor(GameController.controller.PlayerData.UseJoystick);
    }
}
