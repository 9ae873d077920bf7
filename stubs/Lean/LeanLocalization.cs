// Stand-in for the Lean Localization plug-in. Here: GetTranslationText looks the phrase up in
// Resources/Localization/<CurrentLanguage>.txt (lines "phrase=translation") and gives the phrase itself when it has
// none; LeanLocalizedText writes its phrase's translation into the Text beside it while it is enabled.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Lean.Localization
{
	public class LeanLocalization
	{
		public static string CurrentLanguage = "English";

		static readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

		public static string GetTranslationText(string phrase)
		{
			var language = CurrentLanguage ?? string.Empty;
			if (!tables.TryGetValue(language, out var table))
			{
				table = new Dictionary<string, string>();
				var asset = Resources.Load<TextAsset>("Localization/" + language);
				if (asset != null)
				{
					foreach (var line in asset.text.Split('\n'))
					{
						int split = line.IndexOf('=');
						if (split > 0) table[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r');
					}
				}
				tables[language] = table;
			}
			return phrase != null && table.TryGetValue(phrase, out var translation) ? translation : phrase;
		}
	}

	public class LeanLocalizedText : MonoBehaviour
	{
		public string TranslationName;
		string appliedLanguage;

		void OnEnable()
		{
			appliedLanguage = null;
			Update();
		}

		void Update()
		{
			if (appliedLanguage == LeanLocalization.CurrentLanguage || string.IsNullOrEmpty(TranslationName)) return;
			appliedLanguage = LeanLocalization.CurrentLanguage;
			var text = GetComponent<Text>();
			if (text != null) text.text = LeanLocalization.GetTranslationText(TranslationName);
		}
	}
}
