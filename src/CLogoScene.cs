/*
 * Plays a sequence of logo images read from an XML file on disk, fading each one in and out, then
 * moves to the main menu. Start reads each Logo element into three parallel lists: image, display
 * time in milliseconds and skippable flag. nextLogo frees the previous sprite and starts the next
 * one. Update drives the fade and moves on when time runs out or a key skips a skippable logo.
 * With no config or no usable entries, the menu loads right away.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;


namespace game
{
    public class CLogoScene : MonoBehaviour
    {
        public Image mainImage;

        private float midleTime;

        private float curentTime;

        public string subDirName = "assets/";
        public string configName = "logos/Logos.xml";

        public float timeToHide = 1f;

        private int curentIndex = -1;

        private Color fadeColor = new Color(1, 1, 1, 0);

        private bool curentSkippable = false;

        public List<Sprite> Sprites;
        private List<int> Times;
        private List<bool> Skippables;

        void Start()
        {
            Sprites = new List<Sprite>();
            Times = new List<int>();
            Skippables = new List<bool>();


            string configPath = subDirName + configName;
            if (File.Exists(configPath))
            {
                string configText;
                using (StreamReader reader = new StreamReader(configPath))
                {
                    configText = reader.ReadToEnd();
                }

                XmlDocument document = new XmlDocument();
                // With no XmlResolver, external resources referenced by the XML are not fetched.
                document.XmlResolver = null;

                Debug.Log(configText);

                document.LoadXml(configText);

                if (document.DocumentElement.Name == "Logos")
                {
                    foreach (XmlNode elem in document.DocumentElement)
                    {
                        if (elem.Name != "Logo")
                            continue;
                        if (elem.Attributes.Count < 3)
                            continue;

                        // Attributes are read by position, not by name: first the image path under
                        // subDirName, second the time in milliseconds, third a flag that counts as
                        // skippable when it starts with t. Elements with fewer than three
                        // attributes or a missing image are skipped.
                        string filePath = subDirName + elem.Attributes[0].Value;
                        if (!File.Exists(filePath))
                            continue;

                        Sprites.Add(CommonIncludes.LoadNewSprite(filePath, 100, false));

                        Times.Add(int.Parse(elem.Attributes[1].Value));

                        Skippables.Add(elem.Attributes[2].Value[0] == 't');
                    }
                }
            }

            nextLogo();
            // midleTime is already set, so this keeps the first logo fully transparent for about
            // half a second before it fades in.
            curentTime += 0.5f;
        }

        void nextLogo()
        {
            // Past the last logo the scene change is already requested.
            if (curentIndex >= Sprites.Count)
                return;
            // The sprite that was just shown is destroyed before moving on.
            if (curentIndex >= 0)
                Destroy(Sprites[curentIndex]);
            curentIndex++;
            if (curentIndex >= Sprites.Count)
            {
                CSceneManager.Instance.moveToScene("MainMenuScene", false);
            }
            else
            {
                startLogo(curentIndex);
            }
        }

        void startLogo(int index)
        {
            mainImage.color = fadeColor;

            mainImage.sprite = Sprites[index];
            curentSkippable = Skippables[index];
            // Total time is the display time plus one fade in and one fade out: 2000 ms with
            // timeToHide 1 gives 4 s, with the midpoint at 2 s.
            curentTime = Times[index] / 1000f + 2 * timeToHide;

            midleTime = curentTime / 2;
        }

        void Update()
        {
            // Any key skips, but only when the current logo is flagged skippable.
            if (Input.anyKeyDown && curentSkippable)
            {
                nextLogo();
            }
            curentTime -= Time.deltaTime;

            Color _Color = fadeColor;

            // Alpha rises above the midpoint and falls below it. With 4 s total and timeToHide 1,
            // alpha is 0.5 at 3.5 s left, 2 at 2 s, and 0.5 at 0.5 s.
            _Color.a = ((curentTime > midleTime) ? midleTime * 2 - curentTime : curentTime) / timeToHide;
            mainImage.color = _Color;

            // nextLogo ignores calls past the last logo, so calls after the menu has been
            // requested do nothing.
            if (curentTime < 0)
                nextLogo();


        }


    }
}
