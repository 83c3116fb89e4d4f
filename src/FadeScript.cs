/*
 * Dims or restores the TextMeshPro text on this object by changing only its alpha, so its RGB
 * color is kept.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FadeScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LowAlpha()
    {
        Color newColor = GetComponent<TextMeshProUGUI>().color;

        // An alpha of 0.3 leaves the text faintly visible rather than hidden.
        newColor.a = 0.3f;

        GetComponent<TextMeshProUGUI>().color = newColor;
    }

    public void HighAlpha()
    {
        Color newColor = GetComponent<TextMeshProUGUI>().color;

        newColor.a = 1f;

        GetComponent<TextMeshProUGUI>().color = newColor;
    }
}
