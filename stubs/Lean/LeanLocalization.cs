// Stand-in for the Lean Localization plug-in (Lean.Localization): phrases per language from Resources/Localization/<Language>.txt ("Name = Text" a line).
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Localization
{
    public class LeanTranslation
    {
        public string Text;
    }

    public static class LeanLocalization
    {
        static string current;
        static readonly Dictionary<string, LeanTranslation> phrases = new Dictionary<string, LeanTranslation>();
        internal static readonly List<LeanLocalizedBehaviour> enabled = new List<LeanLocalizedBehaviour>();

        /// <summary>English at start. Setting it loads that language's phrases and re-translates every enabled localized component.</summary>
        public static string CurrentLanguage
        {
            get { if (current == null) Load("English"); return current; }
            set
            {
                Load(value);
                foreach (LeanLocalizedBehaviour b in enabled.ToArray())
                {
                    if (b == null) enabled.Remove(b);           // destroyed without being disabled
                    else b.Translate();
                }
            }
        }

        /// <summary>The phrase in the current language, or null when it is missing.</summary>
        public static string GetTranslationText(string name) => Find(name)?.Text;

        internal static LeanTranslation Find(string name)
        {
            if (current == null) Load("English");
            return name != null && phrases.TryGetValue(name, out LeanTranslation t) ? t : null;
        }

        static void Load(string language)
        {
            current = language;
            phrases.Clear();
            TextAsset asset = Resources.Load<TextAsset>("Localization/" + language);
            if (asset == null) return;                          // unknown language: every phrase is missing
            foreach (string line in asset.text.Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) phrases[line.Substring(0, eq).Trim()] = new LeanTranslation { Text = line.Substring(eq + 1).Trim() };
            }
        }
    }

    /// <summary>Base of the components that show a phrase: translated when enabled and whenever the language changes.</summary>
    public abstract class LeanLocalizedBehaviour : MonoBehaviour
    {
        public string PhraseName;

        /// <summary>Gets the phrase's translation, or null when the current language lacks it.</summary>
        public abstract void UpdateTranslation(LeanTranslation translation);

        internal void Translate() => UpdateTranslation(LeanLocalization.Find(PhraseName));

        protected virtual void OnEnable()
        {
            if (!LeanLocalization.enabled.Contains(this)) LeanLocalization.enabled.Add(this);
            Translate();
        }

        protected virtual void OnDisable() => LeanLocalization.enabled.Remove(this);
    }
}
