// Stand-in for the I2 Localization asset (I2.Loc.LocalizationManager): English terms read from the plain file
// Resources/terms.txt, one "term=translation" a line.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static Dictionary<string, string> terms;

        /// <summary>The translation of Term, or null when the term is unknown.</summary>
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0,
            bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null,
            string overrideLanguage = null)
        {
            if (terms == null)
            {
                terms = new Dictionary<string, string>();
                foreach (var line in Resources.Load<TextAsset>("terms").text.Split('\n'))
                {
                    int separator = line.IndexOf('=');
                    if (separator > 0 && !line.StartsWith("#"))
                        terms[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
            }
            return terms.TryGetValue(Term, out var translation) ? translation : null;
        }
    }
}
