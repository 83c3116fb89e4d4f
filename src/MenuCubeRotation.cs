/*
 * Turns the object about its local Z axis by RoraionSpeed degrees per second.
 */
using UnityEngine;

public class MenuCubeRotation : MonoBehaviour
{
    public float RoraionSpeed = 5;

    void Update()
    {
        transform.Rotate(0,0,(Time.deltaTime * RoraionSpeed));
    }
}
