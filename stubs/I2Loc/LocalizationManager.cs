// Stand-in for I2 Localization's LocalizationManager: terms come from Resources/I2Languages.csv
// (a term column, then one column per language); the chosen language is kept in PlayerPrefs
// under "I2 Language", as I2 keeps it, and the first language is the default.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private const string LanguageKey = "I2 Language";
        private static List<string> _languages;
        private static Dictionary<string, string[]> _terms;
        private static string _current;
        private static bool _hooked;

        public static string CurrentLanguage
        {
            get
            {
                Load();
                return _current;
            }
            set
            {
                // I2 ignores a language the sources do not have.
                if (!HasLanguage(value))
                {
                    return;
                }
                _current = value;
                PlayerPrefs.SetString(LanguageKey, value);
                PlayerPrefs.Save();
            }
        }

        public static bool HasLanguage(string language)
        {
            Load();
            return _languages.Contains(language);
        }

        // The term's text in the current language; null when the term or its text is missing.
        public static string GetTranslation(string term)
        {
            Load();
            string[] row;
            if (term == null || !_terms.TryGetValue(term, out row))
            {
                return null;
            }
            int i = _languages.IndexOf(_current);
            return i >= 0 && i < row.Length && row[i].Length > 0 ? row[i] : null;
        }

        private static void Load()
        {
            if (!_hooked)
            {
                _hooked = true;
                // The hook is added once; every EngineLoop reset drops the parsed table, so the
                // next call reparses the CSV and rereads the saved language from PlayerPrefs.
                EngineLoop.OnReset += () => _terms = null;
            }
            if (_terms != null)
            {
                return;
            }
            _languages = new List<string>();
            _terms = new Dictionary<string, string[]>();
            TextAsset asset = Resources.Load<TextAsset>("I2Languages");
            List<List<string>> rows = asset != null ? ParseCsv(asset.text) : new List<List<string>>();
            for (int r = 0; r < rows.Count; r++)
            {
                List<string> row = rows[r];
                if (r == 0)
                {
                    // The header cells after the first are the language names, in the same order
                    // as each term's text array, so GetTranslation reads a term's text at the
                    // current language's position in this list.
                    _languages.AddRange(row.GetRange(1, row.Count - 1));
                }
                else if (row[0].Length > 0)
                {
                    _terms[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
                }
            }
            string saved = PlayerPrefs.GetString(LanguageKey, string.Empty);
            // A saved language missing from the header falls back to the first column; with no
            // asset the language list is empty and the current language is the empty string.
            _current = _languages.Contains(saved) ? saved : _languages.Count > 0 ? _languages[0] : string.Empty;
        }

        // Rows of fields; a quoted field may hold commas, line breaks and doubled quotes.
        private static List<List<string>> ParseCsv(string text)
        {
            List<List<string>> rows = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            text = text.TrimStart('\uFEFF') + "\n";
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"')
                    {
                        field.Append(c);
                    }
                    else if (i + 1 < text.Length && text[i + 1] == '"')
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
                else if (c == ',' || c == '\n')
                {
                    row.Add(field.ToString());
                    field.Clear();
                    if (c == '\n')
                    {
                        if (row.Count > 1 || row[0].Length > 0)
                        {
                            rows.Add(row);
                        }
                        row = new List<string>();
                    }
                }
                else if (c != '\r')
                {
                    field.Append(c);
                }
            }
            return rows;
        }
    }
}
