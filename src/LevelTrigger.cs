using UnityEngine;

/// <summary>
/// A trigger zone in a level that reacts to the ball.
/// </summary>
public class LevelTrigger : MonoBehaviour
{
    public enum Kind { DeathZone, Finish, Checkpoint }

    public Kind kind;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
        {
            return;
        }
        if (kind == Kind.DeathZone)
        {
            PlayController.controller.PlayerDeath();
        }
        else if (kind == Kind.Finish)
        {
            PlayController.controller.LevelFinished();
        }
        else
        {
            PlayController.controller.lastCheckPoint = gameObject;
        }
    }
}
