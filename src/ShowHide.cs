/*
 * Shows a target object, with a sound and a scale shake, when a Player-tagged collider enters this
 * trigger. When that collider leaves, it slides the object off to the right and then hides it.
 * Killing a running slide-out on entry completes it first, so the active-state check sees the
 * object hidden and back in place.
 */
using UnityEngine;
using sk.mimevia.rywo;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using System;

public class ShowHide : MonoBehaviour
{
    public GameObject Object;
    AudioSource audioSource;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }
    void OnTriggerEnter(Collider other)
    {
        // A slide-out still running ends first (hidden, back in its spot), so this entry shows it again.
        if (other.tag == "Player")
            Object.transform.DOKill(true);
        if (other.tag == "Player" && !Object.activeSelf)
        {
            if (GameController.controller.PlayerData.SoundEnabled && audioSource != null && audioSource.clip != null)
            {
                audioSource.PlayOneShot(audioSource.clip, 0.8f);
            }

            Object.SetActive(true);
            Object.transform.DOShakeScale(0.3f, 0.2f, 50, 30).SetEase(Ease.Flash);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && Object.activeSelf)
        {
            // The start position is captured here so the completion callback can restore it after
            // the slide, ready for the next show.
            Vector3 pos = Object.transform.position;
            Object.transform.DOMoveX(Screen.width + 600, 0.3f).OnComplete(() =>
            {
                Object.SetActive(false);
                Object.transform.position = pos;
            });

        }
    }
}
