using UnityEngine;
using UnityEngine.UI;

public class GetGameVersion : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Appends ", No Ads" when the player data reports that ads are not shown.
        this.GetComponent<Text>().text = "v" + Application.version + (!sk.mimevia.rywo.GameController.controller.PlayerData.ShowAdsInGame() ? ", No Ads" : "");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
