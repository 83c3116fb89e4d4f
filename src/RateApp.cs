/*
 * Opens the game's store page through a market scheme link.
 */
using UnityEngine;

public class RateApp : MonoBehaviour
{
    public void RateAppOnMarket() {
        Application.OpenURL("market://details?id=com.mimevia.rywo");
    }

}
