/*
 * Spins the object without end, adding a full turn on each axis whose X, Y or Z flag is set, one
 * linear cycle per SpinTime seconds.
 */
using DG.Tweening;
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public bool X;

    public bool Y;

    public bool Z;

    public float SpinTime = 10f;

    // Use this for initialization
    void Start()
    {
        Sequence mySequence = DOTween.Sequence();

        Vector3 rotation = transform.rotation.eulerAngles;

        // With no flag set the target equals the start angle, so nothing visibly turns.
        Tween spin = transform.DORotate(new Vector3(rotation.x + (X ? 360 : 0), rotation.y + (Y ? 360 : 0), rotation.z + (Z ? 360 : 0)), SpinTime, RotateMode.FastBeyond360).SetEase(Ease.Linear);
        mySequence.Append(spin).SetLoops(-1);

        mySequence.Play();
    }
}
