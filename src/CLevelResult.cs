/*
 * Fills in and shows the end-of-level result panel and records the level's medal in the player
 * profile. CLevelController calls show after the level completes. show saves the awards, writes
 * the level title and the time taken, shows one icon per medal earned, keeps the best medal, marks
 * the next level and saves the profile.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace game
{
    public class CLevelResult : MonoBehaviour
    {
        public Text title;
        public Text time_text;

        void Awake()
        {
        }

        public void show()
        {
            gameObject.SetActive(true);
            CInGameAwards.Instance.saveResults();

            // show title
            int index = GameController.Current_level_number;
            // Uses the same title rule as the in-level label: 105 shows as 5 (A) and 1203 as 3
            // (B).
            string index_str = (index % 100).ToString();
            if (index > 100)
            {
                index_str += (index < 1000) ? " (A)" : " (B)";
            }
            string rebuild_text = TextReplaceController.getTextWithParameter<string>("Level", index_str);
            CommonIncludes.getChildGameObject(gameObject, "title").GetComponent<Text>().text = rebuild_text;

            // show time result
            int seconds = (int)(CLevelTiming.Instance.game_main_timer + CLevelTiming.Instance.externalChangedTime);
            // The total includes externalChangedTime, so freezes and speed-ups count; 125 seconds
            // shows as 2:05.
            string min_sec = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
            time_text.text = TextReplaceController.getTextWithParameter<string>("Time", min_sec);

            // show best award
            int medal = CLevelTiming.Instance.medal - 1;
            // Zero medals uses index 0 for the congratulation text.
            if (medal < 0)
                medal = 0;
            string[] congrats_keys = new string[] { "Congrats_nothing", "Congrats_nothing", "Congrats_nothing" };
            string key_for_show_congrats = congrats_keys[medal];
            CommonIncludes.getChildGameObject(gameObject, "congrats_text").GetComponent<Text>().text = TextReplaceController.getTextByKey(key_for_show_congrats);

            //show only get medals
            Transform medals = gameObject.transform.Find("medals");
            for (int i = 0; i < 3; i++)
            {
                // Icon i is shown when i is below the medal count, so 2 medals shows the first two
                // icons.
                medals.GetChild(i).gameObject.SetActive(i < CLevelTiming.Instance.medal);
            }

            //save results
            int best_medal = CProfileManager.getProperty("level" + GameController.Current_level_number + "_medal");
            int cur_medal = CLevelTiming.Instance.medal;
            // A finished level is stored with at least one medal.
            if (cur_medal <= 0)
                cur_medal = 1;
            // Only a better result replaces the stored best.
            if (cur_medal > best_medal)
            {
                CProfileManager.setProperty("level" + GameController.Current_level_number + "_medal", cur_medal);
            }

            int next_level = CProfileManager.getProperty("level" + (GameController.Current_level_number + 1) + "_medal");
            // The next level's entry is set to -1 only when it reads 0, so an earned medal there
            // is never replaced.
            if (next_level == 0)
            {
                //if level does not open
                CProfileManager.setProperty("level" + (GameController.Current_level_number + 1) + "_medal", -1);
            }
            CProfileManager.saveProfile();
        }

        void Update()
        {

        }
    }
}
