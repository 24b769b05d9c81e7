/*
 * Covers the game's start: the logo splash driven by assets/logos/Logos.xml, the in-game logo set
 * from assets/strings/Config.xml, and the loading screen between scenes. Tests that change these
 * files keep the old text and write it back in finally, since every later test reads the same
 * files. Scene changes go through CSceneManager and the loading scene, whose bar fills at 0.1 a
 * second, so about 10 s pass before a loaded scene activates unless it is moved to straight.
 */
using System.IO;
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    public class StartTests : Play
    {
        [Fact]
        public void LogoSplashShowsEachLogoThenMovesOnThroughTheLoadingScreen()
        {
            string path = "assets/logos/Logos.xml", xml = File.ReadAllText(path);
            // an entry without its three attributes and one whose file is missing are passed over
            File.WriteAllText(path, xml.Replace("<Logos>", "<Logos><Logo File=\"logos/studio.png\" /><Logo File=\"logos/none.png\" Time=\"1\" Skippable=\"true\" />"));
            try
            {
                Load("LogoScene");
                Image image = Object.FindObjectOfType<CLogoScene>().mainImage;
                Assert.Equal("studio", image.sprite.name);
                Input.Press(KeyCode.Space);
                Run(0.1f);
                Assert.Equal("engine", image.sprite.name);
                // Space skips to the engine logo, which is still fading in, so its alpha is below
                // 0.5.
                Assert.True(image.color.a < 0.5f);
                // not skippable: 1 s between two fades of 1 s
                Input.Press(KeyCode.Space);
                Run(2.5f);
                Assert.Equal("engine", image.sprite.name);
                // Space is ignored on the engine logo; 3 s of fades and showing end within the 3.6
                // s since it came, and then the loading scene follows.
                Run(1f);
                Assert.Equal("LoadingScene", Scene);
                Run(11f);
                Assert.Equal("MainMenuScene", Scene);

                File.Delete(path);
                Load("LogoScene");
                Run(0.1f);
                // Without Logos.xml, the splash moves on after one frame.
                Assert.Equal("LoadingScene", Scene);

                // a key on the frame that the last logo runs out moves on once
                File.WriteAllText(path, "<Logos><Logo File=\"logos/studio.png\" Time=\"2000\" Skippable=\"true\" /></Logos>");
                Load("LogoScene");
                Input.Press(KeyCode.Space);
                PlayerLoop.Frame(5f);
                // A single 5 s frame with Space down outlasts the logo, and the next frame reaches
                // LoadingScene rather than skipping twice.
                Run(0.1f);
                Assert.Equal("LoadingScene", Scene);
            }
            finally
            {
                File.WriteAllText(path, xml);
            }
        }

        [Fact]
        public void InGameLogoIsShownAtHalfItsSizeAndNotWithoutConfig()
        {
            Load("MainMenuScene");
            Image logo = Object.FindObjectOfType<CLogoChange>().GetComponent<Image>();
            Assert.Equal("ingame_logo", logo.sprite.name);
            Assert.Equal(100f, logo.rectTransform.sizeDelta.x);
            // The ingame_logo sprite is sized to 100 by 50.
            Assert.Equal(50f, logo.rectTransform.sizeDelta.y);

            string path = "assets/strings/Config.xml", xml = File.ReadAllText(path);
            File.Delete(path);
            try
            {
                Load("MainMenuScene");
                // Without Config.xml, no logo sprite is set.
                Assert.Null(Object.FindObjectOfType<CLogoChange>().GetComponent<Image>().sprite);
            }
            finally
            {
                File.WriteAllText(path, xml);
            }
        }

        [Fact]
        public void LoadingScreenShowsAnNpcAndActivatesTheSceneOnceTheBarIsFull()
        {
            CSceneManager.Instance.moveToScene("MapScene", false);
            Run(0.1f);
            CLoadingScene loading = Object.FindObjectOfType<CLoadingScene>();
            bool farmer = loading.Photo.sprite.name == "npc_farmer";
            Assert.Equal(farmer ? "Farmer" : "Miner", loading.Name.text);
            // The NPC is chosen at random, so the expected name and quote follow whichever photo
            // was shown.
            Assert.Equal(farmer ? "A full barn is a quiet winter." : "Stone by stone, the road is built.", loading.QuoteText.text);
            // the bar fills at 0.1 a second
            Run(9.5f);
            Assert.InRange(loading.progress.fillAmount, 0.9f, 0.99f);
            Assert.Equal("LoadingScene", Scene);
            Run(1f);
            // At 9.6 s the bar is just short of full, and one more second activates MapScene.
            Assert.Equal("MapScene", Scene);
        }

        [Fact]
        public void LoadedSceneWaitsForActivateSceneUnlessMovedStraightThere()
        {
            CSceneManager.Instance.moveToScene("MainMenuScene", true);
            Run(0.1f);
            // Moving straight there takes one frame, with no loading screen.
            Assert.Equal("MainMenuScene", Scene);

            CSceneManager.Instance.moveToScene("MapScene", false);
            Run(3f);
            // Without the straight move, the load waits at 0.9, and after 3 s the bar is not yet
            // full, so ActivateScene moves on early.
            Assert.Equal(0.9f, CSceneManager.Instance.getLoadProgress());
            Assert.Equal("LoadingScene", Scene);
            CSceneManager.Instance.ActivateScene();
            Run(0.1f);
            Assert.Equal("MapScene", Scene);
        }
    }
}
