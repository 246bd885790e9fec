using System.Collections;
using EvroLio.Utils;
using UnityEngine;

namespace EldaTec
{
    /// <summary>
    /// Localised texts by IDS key. Each language is a JSON object of key to text in
    /// Resources/Localization/&lt;SystemLanguage name&gt; (e.g. Localization/English.json); the system
    /// language's file is used when there is one, otherwise English. A key with no text gives the key itself.
    /// </summary>
    public static class Localization
    {
        private const string k_folder = "Localization/";
        private const string k_defaultLanguage = "English";

        private static Hashtable _texts;

        public static string Get(string key)
        {
            if (_texts == null)
            {
                _texts = Load(Application.systemLanguage.ToString()) ?? Load(k_defaultLanguage) ?? new Hashtable();
            }
            if (key == null)
            {
                return null;
            }
            return _texts[key] as string ?? key;
        }

        private static Hashtable Load(string language)
        {
            TextAsset ta = Resources.Load<TextAsset>(k_folder + language);
            return ta == null ? null : FCJson.jsonDecode(ta.text) as Hashtable;
        }
    }
}
