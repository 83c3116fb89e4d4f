/*
 * Plays a clip on each click of this object's Button, but only while the player's sound setting is
 * on.
 */
using UnityEngine;
using UnityEngine.UI;
using sk.mimevia.rywo;

[RequireComponent(typeof(Button))]
public class ClickSound : MonoBehaviour
{

    public AudioClip sound;

    Button button { get { return GetComponent<Button>(); } }
    AudioSource source { get { return GetComponent<AudioSource>(); } }

    // Use this for initialization
    void Start()
    {
        // The source property looks its component up on every use, so it finds an AudioSource only
        // once this line has added one.
        gameObject.AddComponent<AudioSource>();

        source.clip = sound;
        source.playOnAwake = false;

        button.onClick.AddListener(() =>
        {
            PlaySound();
        });
    }

    public void PlaySound()
    {
        if(GameController.controller.PlayerData.SoundEnabled)
        {
            source.PlayOneShot(sound);
        }
    }
}
