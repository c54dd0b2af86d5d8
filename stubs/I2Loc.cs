// Stand-in for I2 Localization (I2.Loc.LocalizationManager): English terms read from data/I2Languages.csv (columns: term,English text).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static Dictionary<string, string> s_Terms;

        // Like I2: null when the term is unknown.
        public static string GetTranslation(string Term)
        {
            // I2 reads its terms from its own language source assets; this stub reads the file
            // once, on the first lookup, and keeps an empty table if the file is absent, so every
            // term then gives null.
            s_Terms ??= Load(Path.Combine(AppContext.BaseDirectory, "data", "I2Languages.csv"));
            return Term != null && s_Terms.TryGetValue(Term, out var text) ? text : null;
        }

        public static string GetTermTranslation(string Term) => GetTranslation(Term);

        private static Dictionary<string, string> Load(string path)
        {
            var terms = new Dictionary<string, string>();
            if (!File.Exists(path)) return terms;
            bool header = true;
            foreach (var row in ParseCsv(File.ReadAllText(path)))
            {
                if (!header && row.Count >= 2 && row[0].Length > 0) terms[row[0]] = row[1];
                header = false;
            }
            return terms;
        }

        // RFC 4180 reader: quoted fields may hold commas, newlines and doubled quotes.
        private static IEnumerable<List<string>> ParseCsv(string s)
        {
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (quoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < s.Length && s[i + 1] == '"') { field.Append('"'); i++; }
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < s.Length && s[i + 1] == '\n') i++;
                    row.Add(field.ToString()); field.Clear();
                    yield return row;
                    row = new List<string>();
                }
                else field.Append(c);
            }
            if (field.Length > 0 || row.Count > 0) { row.Add(field.ToString()); yield return row; }
        }
    }
}
