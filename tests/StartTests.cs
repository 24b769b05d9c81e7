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
                Assert.True(image.color.a < 0.5f);
                // not skippable: 1 s between two fades of 1 s
                Input.Press(KeyCode.Space);
                Run(2.5f);
                Assert.Equal("engine", image.sprite.name);
                Run(1f);
                Assert.Equal("LoadingScene", Scene);
                Run(11f);
                Assert.Equal("MainMenuScene", Scene);

                File.Delete(path);
                Load("LogoScene");
                Run(0.1f);
                Assert.Equal("LoadingScene", Scene);
            }
            finally
            {
                File.WriteAllText(path, xml);
            }
        }
    }
}
