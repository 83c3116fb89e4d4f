/*
 * Pulses the object forever: each scale-shake tween restarts itself from its own completion
 * callback.
 */
using DG.Tweening;
using UnityEngine;

public class BeatingObject : MonoBehaviour
{
    private void Start()
    {
        Beat();
    }

    private void Beat()
    {
        transform.DOShakeScale(1.5f, 1f, 10, 90f, true).SetEase(Ease.Flash).OnComplete(Beat);
    }
}
