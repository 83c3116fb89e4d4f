using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Time left for the revive offer. When it runs out only the restart and menu buttons stay.
/// </summary>
public class Countdown : MonoBehaviour
{
    public bool running;
    public float seconds = 10f;
    public TextMeshProUGUI label;

    private float left;

    public void Reset()
    {
        left = seconds;
        ShowLeft();
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        left = Math.Max(0f, left - Time.deltaTime);
        ShowLeft();
        if (left == 0f)
        {
            running = false;
            transform.Find("ReviveSection").gameObject.SetActive(false);
            transform.Find("GameButtons").gameObject.SetActive(true);
        }
    }

    private void ShowLeft()
    {
        if (label != null)
        {
            label.text = ((int)Math.Ceiling(left)).ToString();
        }
    }
}
