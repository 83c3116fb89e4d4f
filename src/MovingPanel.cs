/*
 * Moves the object back and forth between two waypoints without end, each leg taking Time seconds
 * with an InOutQuad ease; the end of each tween flips the target and starts the next leg.
 */
using UnityEngine;
using DG.Tweening;

public class MovingPanel : MonoBehaviour
{
    public GameObject waypoint1;
    public GameObject waypoint2;

    public float Time;

    private GameObject actualWaypoint;
	
	void Start () {
        // The first leg heads to waypoint2.
        actualWaypoint = waypoint2;
        MoveToWaitpoint();
	}
	
    private void MoveToWaitpoint()
    {
        transform.DOMove(actualWaypoint.transform.position, Time).SetEase(Ease.InOutQuad).OnComplete(ChangeWaitpoint);
    }

    private void ChangeWaitpoint()
    {
        if(actualWaypoint == waypoint1)
        {
            actualWaypoint = waypoint2;
        }
        else
        { 
            actualWaypoint = waypoint1;
        }

        MoveToWaitpoint();
    }
}
