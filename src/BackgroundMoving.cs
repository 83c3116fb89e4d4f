using DG.Tweening;
using UnityEngine;
using sk.mimevia.rywo;

public class BackgroundMoving : MonoBehaviour
{

    Vector3 start;
    Vector3 end;

    public float MovingDistance = 50;
    public float LerpDuration = 1;

    float currentTime;

    // Use this for initialization
    void Awake()
    {
        start = transform.position;
        end = transform.position;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only steps the shared menu position: MoveLeft adds one and MoveRight subtracts one, with no
    /// bounds applied here.
    /// </summary>
    public void MoveLeft()
    {
        GameController.controller.ActualMenuPosition = GameController.controller.ActualMenuPosition + 1;
    }

    /// <summary>
    /// Jumps directly to the levels page by its menu part value.
    /// </summary>
    public void MoveToLevelSelect()
    {
        GameController.controller.ActualMenuPosition = (int)GameController.ENUM_MENU_PART.LEVEL;
    }

    public void MoveRight()
    {
        GameController.controller.ActualMenuPosition = GameController.controller.ActualMenuPosition - 1;
    }
}
