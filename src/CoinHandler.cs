using sk.mimevia.rywo;
using UnityEngine;

/// <summary>
/// A coin in a level: the ball picks it up on contact. With the Magnet skill, a coin within
/// reach of the ball (reach grows with the skill level) moves toward it.
/// </summary>
public class CoinHandler : MonoBehaviour
{
    public enum Size { Small, Medium, Big }

    public Size size;
    public float MagnetRange = 1.5f;
    public float MagnetSpeed = 6f;

    void Update()
    {
        int magnetLevel = GameController.controller.PlayerData.PurchasedMagnetLevel;
        if (magnetLevel == 0 || GameController.controller.IsGamePaused())
        {
            return;
        }
        Vector3 ball = PlayController.controller.playerGO.transform.position;
        if (Vector3.Distance(transform.position, ball) <= MagnetRange * magnetLevel)
        {
            transform.position = Vector3.MoveTowards(transform.position, ball, MagnetSpeed * Time.deltaTime);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
        {
            return;
        }
        GameController.controller.AddScoreCoin(size);
        PlayController.controller.UpdateGuiTexts();
        // The coin is gone before its sound ends, so the clip plays from its own point.
        AudioSource audioSource = GetComponent<AudioSource>();
        if (GameController.controller.PlayerData.SoundEnabled && audioSource != null && audioSource.clip != null)
        {
            AudioSource.PlayClipAtPoint(audioSource.clip, transform.position);
        }
        Destroy(gameObject);
    }
}
