/*
 * Half a second after Start, fills the TextMeshPro text with the BallGreenDesc translation if that
 * text is still empty.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InfoTextFix : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(InitInfoText());
	}

    public IEnumerator InitInfoText()
    {
        // Text set by anything else within this delay is kept, because only null or empty text
        // gets replaced.
        yield return new WaitForSeconds(0.5f);

        TextMeshProUGUI txt = this.GetComponent<TextMeshProUGUI>();

        if (string.IsNullOrEmpty(txt.text))
        {
            this.GetComponent<TextMeshProUGUI>().text = Lean.Localization.LeanLocalization.GetTranslationText("BallGreenDesc");
        }
    }
}
