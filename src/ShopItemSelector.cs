/*
 * Moves the selecting ring toward a destination tile with an ease-out over lerpTime seconds, then
 * keeps it pinned there. UpdateDestination restarts the move from where the ring is now.
 */
using UnityEngine;

public class ShopItemSelector : MonoBehaviour
{

    public GameObject DestinationObject;
    Vector3 StartingPosition;
    float currentLerpTime;
    public float lerpTime = 1f;

    public GameObject InitializationObject;

    // Use this for initialization
    void Start()
    {
        if (InitializationObject != null)
        {
            StartingPosition = InitializationObject.transform.position;
            DestinationObject = InitializationObject;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Exact equality is reached because the timer is clamped to lerpTime below.
        // DestinationObject must be set before the first frame.
        if (currentLerpTime == lerpTime)
        {
            transform.position = DestinationObject.transform.position;
        }
        else
        {
            currentLerpTime += Time.deltaTime;

            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            //lerp!
            float t = currentLerpTime / lerpTime;
            // Sine easing: t = 0.5 becomes sin(π/4) ≈ 0.71, so the ring moves fast at first and
            // slows near the end.
            t = Mathf.Sin(t * Mathf.PI * 0.5f);

            transform.position = Vector3.Lerp(StartingPosition, DestinationObject.transform.position, t);
        }
    }

    public void UpdateDestination(GameObject destinationObject)
    {
        StartingPosition = this.transform.position;
        DestinationObject = destinationObject;
        currentLerpTime = 0;
    }
}
