using SimpleJSON;
using UnityEngine;

namespace TextLocalization
{
    /// <summary>
    /// The game's strings, read once from Resources/Strings; a missing key shows as itself.
    /// </summary>
    public class Language
    {
        private static JSONNode _strings;

        public static string text(string key)
        {
            if (_strings == null)
            {
                _strings = JSONNode.Parse((Resources.Load("Strings") as TextAsset).text);
            }
            string value = _strings[key];
            return value ?? key;
        }

        /// <summary>
        /// A variant stored as "key.arg" comes first, such as the "old" form of a breed; otherwise
        /// the text of arg fills {0} of the key's text.
        /// </summary>
        public static string text(string key, string arg)
        {
            string variant = key + "." + arg;
            string value = text(variant);
            return value != variant ? value : string.Format(text(key), text(arg));
        }

        public static string timer(int seconds)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }

        public static string duration(int seconds)
        {
            return string.Format(text("minutes"), seconds / 60);
        }
    }
}
