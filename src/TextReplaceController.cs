using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace game
{
    /// <summary>
    /// The text table of assets/strings/Strings.xml, loaded by the one in each scene that shows text.
    /// </summary>
    public class TextReplaceController : MonoBehaviour
    {
        private static string stringsPath = "assets/strings/Strings.xml";
        private static TextReplaceController instance;
        private static Dictionary<string, string> texts = new Dictionary<string, string>();

        public static bool isInstance
        {
            get { return instance; }
        }

        void Awake()
        {
            instance = this;
            XmlDocument document = new XmlDocument();
            document.Load(stringsPath);
            foreach (XmlElement elem in document.DocumentElement.GetElementsByTagName("Text"))
                texts[elem.GetAttribute("Key")] = elem.InnerText;
        }

        /// <summary> The text of key, or the key itself when the table has none </summary>
        public static string getTextByKey(string key)
        {
            return texts.TryGetValue(key, out string text) ? text : key;
        }

        /// <summary> The text of key with {0} filled by parameter </summary>
        public static string getTextWithParameter<T>(string key, T parameter)
        {
            return string.Format(getTextByKey(key), parameter);
        }
    }
}
