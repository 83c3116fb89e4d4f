using TMPro;
using UnityEngine;
using sk.mimevia.rywo;

/// <summary>
/// Keeps the menu's CoinText label showing the player's coins.
/// </summary>
[RequireComponent(typeof(TextMeshProUGUI))]
public class CoinTextUpdater : MonoBehaviour
{
    void Update()
    {
        GetComponent<TextMeshProUGUI>().text = GameController.controller.PlayerData.Coins.ToString();
    }
}
