// Replacement for I2.Loc.LocalizationManager (I2 Localization): English text of a term from the
// Resources term table "I2Languages" (CSV with the columns Key,English; quoted fields allowed).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static Dictionary<string, string> _terms;

        /// <summary>
        /// Every term comes back in English from the table; the RTL, parameter and overrideLanguage
        /// arguments are ignored, while I2 Localization uses the current or given language and
        /// applies those options.
        /// </summary>
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0,
            bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null,
            string overrideLanguage = null)
        {
            if (_terms == null)
            {
                _terms = Load();
            }
            string text;
            if (_terms != null && Term != null && _terms.TryGetValue(Term, out text))
            {
                return text;
            }
            Debug.LogWarning("Localization: missing term '" + Term + "'");
            return string.Empty;
        }

        public static string GetTermTranslation(string Term)
        {
            return GetTranslation(Term);
        }

        private static Dictionary<string, string> Load()
        {
            TextAsset table = Resources.Load<TextAsset>("I2Languages");
            if (table == null)
            {
                Debug.LogWarning("Localization: term table I2Languages not found");
                return null;
            }
            Dictionary<string, string> terms = new Dictionary<string, string>();
            List<List<string>> rows = ParseCsv(table.text);
            int english = rows.Count > 0 ? rows[0].IndexOf("English") : -1;
            // Column 0 is taken as the term key, so if the English column is at index 0 or absent
            // (-1), no rows are read and the table stays empty.
            for (int i = 1; i < rows.Count && english > 0; i++)
            {
                if (rows[i].Count > english)
                {
                    terms[rows[i][0]] = rows[i][english];
                }
            }
            return terms;
        }

        private static List<List<string>> ParseCsv(string csv)
        {
            List<List<string>> rows = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < csv.Length; i++)
            {
                char c = csv[i];
                if (quoted)
                {
                    if (c != '"')
                    {
                        field.Append(c);
                    }
                    else if (i + 1 < csv.Length && csv[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\n')
                {
                    row.Add(field.ToString());
                    field.Clear();
                    rows.Add(row);
                    row = new List<string>();
                }
                else if (c != '\r')
                {
                    field.Append(c);
                }
            }
            if (field.Length > 0 || row.Count > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }
            return rows;
        }
    }
}
