/*
 * Writes a Lean Localization translation into this object's TextMeshPro text, or FallbackText when
 * no translation is passed; because of ExecuteInEditMode it also runs in the editor.
 */
using TMPro;
using UnityEngine;

namespace Lean.Localization
{
    // This component allows you to set the text of this TextMeshPro Text element from your localization system
    [RequireComponent(typeof(TextMeshProUGUI))]
    [ExecuteInEditMode]
    public class LeanLocalizedTextMeshPro : LeanLocalizedBehaviour
    {
        [TooltipAttribute("If PhraseName couldn't be found, this text will be used")]
        public string FallbackText;

        public override void UpdateTranslation(LeanTranslation translation)
        {
            var text = GetComponent<TextMeshProUGUI>();

            if (translation != null)
            {
                text.text = translation.Text;
            }
            else
            {
                text.text = FallbackText;
            }
        }

        /// <summary>
        /// If no fallback was set, the text the component holds at Awake becomes the fallback, so a
        /// missing phrase leaves the authored text in place.
        /// </summary>
        protected virtual void Awake()
        {
            if (string.IsNullOrEmpty(FallbackText))
            {
                var text      = GetComponent<TextMeshProUGUI>();
                FallbackText = text.text;
            }
        }
    }
}
