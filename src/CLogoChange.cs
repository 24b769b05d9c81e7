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
            // The image is shown at half its native pixel size.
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

            string Config = File.ReadAllText(configName);

            // find InGameLogo Name
            int fnd = Config.IndexOf("InGameLogo Name");
            if (fnd < 0)
                return string.Empty;
            // IndexOf returns -1 when nothing is found, so after the +1 this check never fails; no
            // quote gives 0.
            fnd = Config.IndexOf('\"', fnd) + 1;
            if (fnd < 0)
                return string.Empty;
            int endd = Config.IndexOf('\"', fnd) - fnd;
            if (endd < 0)
                return string.Empty;
            return Config.Substring(fnd, endd);
        }
    }
}
