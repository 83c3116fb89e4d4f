/*
 * Keeps the attached AudioSource in step with the player's music setting. HandleMusic starts
 * playback only when music is enabled and not already playing, stops it only when disabled and
 * playing, and Start runs it once.
 */
using UnityEngine;
using sk.mimevia.rywo;

[RequireComponent(typeof(AudioSource))]
public class MenuMusic : MonoBehaviour
{
    AudioSource source { get { return GetComponent<AudioSource>(); } }

    public void HandleMusic() {
		
        if (GameController.controller.PlayerData.MusicEnabled && !source.isPlaying) {
			source.Play();
        }
		else if (!GameController.controller.PlayerData.MusicEnabled && source.isPlaying) {
			source.Stop();
		}
    }
	

    // Use this for initialization
    void Start()
    {       
        HandleMusic();
    }

    void Awake() {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
