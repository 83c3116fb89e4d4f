/*
 * Spins the object about Z without end, one linear full turn every SpinTime seconds, through a
 * looping DOTween sequence.
 */
using DG.Tweening;
using UnityEngine;

public class RectangleRotate : MonoBehaviour
{
    public float SpinTime = 10f;

    // Use this for initialization
    void Start()
    {
        Sequence mySequence = DOTween.Sequence();

        Vector3 rotation = transform.rotation.eulerAngles;

        // FastBeyond360 makes the +360 target a real full turn, not a move to the same angle.
        Tween spin = transform.DORotate(new Vector3(rotation.x, rotation.y, rotation.z + 360f), SpinTime, RotateMode.FastBeyond360).SetEase(Ease.Linear);
        mySequence.Append(spin).SetLoops(-1);

        mySequence.Play();
    }
}
