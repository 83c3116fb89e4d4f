/*
 * Sets the TextMeshPro label on ButtonText to Disconnect or Connect to match the player's stored
 * Google Play connection flag.
 */
using sk.mimevia.rywo;
using UnityEngine;

public class GooglePlayConnectButton : MonoBehaviour
{
    public GameObject ButtonText;

    public void SetGooglePlayButtonLabel()
    {
        // With no label object assigned, nothing is changed.
        if(ButtonText == null)
        {
            return;
        }

        if (GameController.controller.PlayerData.ConnectedToGooglePlay)
        {
            ButtonText.GetComponent<TMPro.TextMeshProUGUI>().text = "Disconnect";
        }
        else
        {
            ButtonText.GetComponent<TMPro.TextMeshProUGUI>().text = "Connect";
        }
    }
}
