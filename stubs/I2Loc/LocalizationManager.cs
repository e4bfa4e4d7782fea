// Stand-in for I2 Localization (I2.Loc.LocalizationManager): one language, read once from the terms file
// Resources/Terms.txt (one `Key<TAB>Text` a line, `\n` in Text for a newline, blank and `//` lines skipped).
// A missing term translates to "".
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static Dictionary<string, string> sTerms;

		public static string GetTermTranslation(string term)
		{
			if (sTerms == null)
				sTerms = Load();
			string text;
			if (term != null && sTerms.TryGetValue(term, out text))
				return text;
			return "";
		}

		public static string GetTermTranslation(string term, bool fixForRTL)
		{
			return GetTermTranslation(term);
		}

		static Dictionary<string, string> Load()
		{
			Dictionary<string, string> terms = new Dictionary<string, string>();
			TextAsset asset = Resources.Load("Terms") as TextAsset;
			if (asset == null)
				return terms;
			foreach (string raw in asset.text.Split('\n'))
			{
				string line = raw.TrimEnd('\r');
				if (line.StartsWith("//"))
					continue;
				int tab = line.IndexOf('\t');
				if (tab >= 0)
					terms[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
			}
			return terms;
		}
	}
}
