using System.IO;
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    public class EndTests : Play
    {
        [Fact]
        public void EscapeOpensTheMenuOverNoOtherPanelAndItsPanelMovesOn()
        {
            Load("Level105");
            CLevelController level = CLevelController.Instance;
            // While the investigation panel is shown, Escape leaves the menu closed; once that
            // panel is hidden, the same key opens it.
            Part("in_game_investigation").SetActive(true);
            Input.Press(KeyCode.Escape);
            Run(0.1f);
            Assert.False(Part("in_game_menu").activeSelf);
            Part("in_game_investigation").SetActive(false);
            Input.Press(KeyCode.Escape);
            Run(0.1f);
            Assert.True(Part("in_game_menu").activeSelf);
            // An open menu stops both time and sound, and closing it below sets timeScale back to
            // 1 and unpauses sound.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(AudioListener.pause);
            level.showSimplePanel("Restart");
            // While the Restart panel is shown, its own button is not interactable and the panel's
            // title holds the question.
            Assert.False(Part("Restart").GetComponent<Button>().interactable);
            Assert.Equal("Play this level again?", Part("simple_panel").transform.Find("title").GetComponent<Text>().text);
            level.showInGameMenu(false);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(AudioListener.pause);
            Part("yes_button").GetComponent<Button>().onClick.Invoke();
            // Yes goes through LoadingScene, and the bar needs about 10 s at 0.1 a second, so 11 s
            // of frames lands back in Level105.
            Run(0.1f);
            Assert.Equal("LoadingScene", Scene);
            Run(11f);
            Assert.Equal("Level105", Scene);

            // The continue panel's yes leads to MapScene instead of the same level.
            CLevelController.Instance.showSimplePanel("continue_button");
            Part("yes_button").GetComponent<Button>().onClick.Invoke();
            Run(11f);
            Assert.Equal("MapScene", Scene);
        }

        [Fact]
        public void MedalsRunOutInTurnUnlessEasy()
        {
            Load("Level105");
            CLevelTiming timer = CLevelTiming.Instance;
            // With the load frame, 29.6 s still holds gold and 30.6 s has dropped to silver, so
            // gold lasts about 30 s on Level105 and its loss plays Timeout.
            Run(29.5f);
            Assert.Equal(3, timer.medal);
            Run(1f);
            Assert.Equal(2, timer.medal);
            Assert.Null(GameObject.Find("gold"));
            Assert.Equal("Timeout", timer.GetComponent<AudioSource>().clip.name);
            // silver lasts 80 s: 40 s nearer, then 10 s away
            timer.ChangeCurentTimer(40f);
            timer.ChangeCurentTimer(-10f);
            Run(1.5f);
            // Just after a timer change, the freeze image is nearly opaque and snow particles
            // play.
            Assert.True(timer.freezeImage.color.a > 0.8f);
            Assert.True(timer.snowParticle.isPlaying);
            Run(47.5f);
            // Silver began at about 30.5 s, and 1.5 + 47.5 = 49 s have run plus the net 30 s
            // shift, which makes 79 s of its 80 s; the next 1.5 s passes 80 and gives bronze.
            Assert.Equal(2, timer.medal);
            Assert.True(timer.freezeImage.color.a < 0.2f);
            Run(1.5f);
            Assert.Equal(1, timer.medal);
            Run(60.5f);
            // Bronze runs out within the next 60.5 s, leaving medal 0.
            Assert.Equal(0, timer.medal);

            CProfileManager.SetString("difficulty", "EASY");
            CProfileManager.saveProfile();
            try
            {
                Load("Level105");
                Run(31f);
                Assert.Equal(3, CLevelTiming.Instance.medal);
                Assert.Null(GameObject.Find("gold"));
                Assert.NotNull(GameObject.Find("bg_top_no_timer"));
                Assert.Null(GameObject.Find("bg_top_timer"));
            }
            finally
            {
                CProfileManager.SetString("difficulty", "NORMAL");
                CProfileManager.saveProfile();
            }
        }

        /// <summary>
        /// Sets every level object to stage 1 and reports each change to the controller; in these
        /// tests that meets every goal and ends the level.
        /// </summary>
        private static void MeetObjectives()
        {
            foreach (CUniversalObject obj in CLevelController.Instance.objects_list)
            {
                obj.config.current_stage = 1;
                CLevelController.Instance.changeStage(obj);
            }
        }

        [Fact]
        public void LevelCompleteEndsTheLevelAndSavesTheResults()
        {
            Load("Level107");
            // The counters are read before play, so the checks below compare only what this level
            // adds.
            int built = CProfileManager.getProperty("buildings_built"), collected = CProfileManager.getProperty("resource_collected");
            CLevelController.Instance.AddResource(new ResourceList { { ResourceList.BaseResources[0], 10 } });
            Run(64f);
            MeetObjectives();
            // At the end, the object at place 2 loses its collider, the unit's animator runs,
            // end_level plays and Happy shows while the bubble hides.
            Assert.False(CLevelController.Instance.getObjectByPlacePos(2).GetComponent<Collider2D>().enabled);
            Assert.True(CUnitController.Instance.GetComponent<Animator>().enabled);
            Assert.Equal("end_level", CLevelController.Instance.GetComponent<AudioSource>().clip.name);
            Assert.True(Part("Happy").activeInHierarchy);
            Assert.False(Part("bubble").activeSelf);
            Run(2.9f);
            // The result panel waits about 3 s: still hidden at 2.9 s, shown by 3.1 s.
            Assert.False(Part("level_result_panel").activeSelf);
            Run(0.2f);
            Assert.Equal("Level 7 (A)", Get<Text>("title").text);
            // 0.1 s of load, 64 s, 2.9 s and 0.2 s make 67.2 s, which shows as 1:07.
            Assert.Equal("Time 1:07", Get<Text>("time_text").text);
            Assert.Equal("Well done!", Get<Text>("congrats_text").text);
            Assert.NotNull(GameObject.Find("medal2"));
            Assert.Null(GameObject.Find("medal3"));
            Assert.Equal(2, CProfileManager.getProperty("level107_medal"));
            // The level after reads -1 while level107 stores the medal 2 that was just won.
            Assert.Equal(-1, CProfileManager.getProperty("level108_medal"));
            // Three buildings count from this level, and the 10 food added at the start counts as
            // collected.
            Assert.Equal(built + 3, CProfileManager.getProperty("buildings_built"));
            Assert.Equal(collected + 10, CProfileManager.getProperty("resource_collected"));
            Assert.Contains("level107_medal=2", File.ReadAllText("profile.txt"));
        }

        [Fact]
        public void BestMedalIsNeverLowered()
        {
            Load("Level109");
            CProfileManager.setProperty("level109_medal", 3);
            // Three 500 s jumps, each followed by a frame, run every medal out before the goals
            // are met.
            for (int i = 0; i < 3; i++)
            {
                CLevelTiming.Instance.ChangeCurentTimer(500f);
                Run(0.1f);
            }
            MeetObjectives();
            Assert.Equal("end_level_sad", CLevelController.Instance.GetComponent<AudioSource>().clip.name);
            Assert.False(Part("Happy").activeSelf);
            Run(3.1f);
            Assert.Null(GameObject.Find("medal1"));
            // A result of no medal plays the sad clip and shows no medal, but the stored 3 is
            // kept.
            Assert.Equal(3, CProfileManager.getProperty("level109_medal"));
        }
    }
}
