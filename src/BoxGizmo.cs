/*
 * Draws the attached BoxCollider in the Scene view as a wire outline and a filled cube, each in
 * its own color.
 */
using UnityEngine;

public class BoxGizmo : MonoBehaviour {

    public Color ColorWire;
    public Color ColorBox;

	void OnDrawGizmos()
    {
        // The local-to-world matrix makes the box follow the object's position, rotation and
        // scale.
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = ColorWire;
        Gizmos.DrawWireCube(Vector3.zero, transform.GetComponent<BoxCollider>().size);
        Gizmos.color = ColorBox;
        Gizmos.DrawCube(Vector3.zero, transform.GetComponent<BoxCollider>().size);
    }
}
