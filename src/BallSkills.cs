using UnityEngine;

/// <summary>
/// Currently has no behaviour; both callbacks are empty.
/// </summary>
public class BallSkills : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }
}
