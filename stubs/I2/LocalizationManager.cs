// Stand-in for I2 Localization: the current language and term lookup, read from the project's terms file
// (Resources/I2Languages.txt: a term a row, tab-separated, first row "Key" and the language names).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static string[] _languages;
        private static Dictionary<string, string[]> _terms;
        private static string _currentLanguage;

        /// <summary>The first language, unless the system language is another of the file's; a name the file lacks is ignored.</summary>
        public static string CurrentLanguage
        {
            get
            {
                Load();
                return _currentLanguage;
            }
            set
            {
                Load();
                if (_languages.Contains(value))
                {
                    _currentLanguage = value;
                }
            }
        }

        /// <summary>The term's text in the current language; null for an unknown term.</summary>
        public static string GetTranslation(string term)
        {
            Load();
            return _terms.TryGetValue(term, out var row) ? row[Array.IndexOf(_languages, _currentLanguage) + 1] : null;
        }

        private static void Load()
        {
            if (_terms != null)
            {
                return;
            }
            var rows = Resources.Load<TextAsset>("I2Languages").text.Split('\n')
                .Where(line => line.Trim().Length > 0).Select(line => line.TrimEnd('\r').Split('\t')).ToList();
            _languages = rows[0].Skip(1).ToArray();
            _terms = rows.Skip(1).ToDictionary(row => row[0]);
            var system = Application.systemLanguage.ToString();
            _currentLanguage = _languages.Contains(system) ? system : _languages[0];
        }
    }
}
