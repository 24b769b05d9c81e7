/*
 * Replaces this object's Image sprite with a logo file named in a config file on disk. getLogoName
 * takes the first quoted value after the text InGameLogo Name without parsing the XML. If the
 * config, the name or the image file is missing, the current sprite stays.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

namespace game
{
    public class CLogoChange : MonoBehaviour
    {
        private string configName = "assets/strings/Config.xml";
        private string subDirName = "assets/logos/";

        void Start()
        {
            LoadLogoSprite();
        }

        private void LoadLogoSprite()
        {
            string filePath = getLogoName(configName);
            if (!File.Exists(subDirName + filePath))
            {
                return;
            }

            Image logoImg = GetComponent<Image>();
            logoImg.sprite = CommonIncludes.LoadNewSprite(subDirName + filePath, 100f, false);
            logoImg.SetNativeSize();
            // The native size is halved in both directions, so a 400x200 image ends up 200x100.
            logoImg.rectTransform.sizeDelta /= 2;
        }

        /// <summary>
        /// return ingame logo file name from the config file
        /// default return empty string
        /// </summary>
        /// <returns></returns>
        private string getLogoName(string configName)
        {
            if (!File.Exists(configName))
                return string.Empty;

            string configText = File.ReadAllText(configName);

            // find InGameLogo Name
            int start = configText.IndexOf("InGameLogo Name");
            if (start < 0)
                return string.Empty;
            // Takes the text between the next two double quotes: InGameLogo Name="a.png" gives
            // a.png.
            start = configText.IndexOf('\"', start) + 1;
            if (start < 0)
                return string.Empty;
            int length = configText.IndexOf('\"', start) - start;
            if (length < 0)
                return string.Empty;
            return configText.Substring(start, length);
        }
    }
}
