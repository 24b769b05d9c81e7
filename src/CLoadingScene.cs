/*
 * Shows a loading screen with a random character picture, name and quote, and fills a progress bar
 * while CSceneManager loads the next scene. The scene is activated only when the bar is full, so
 * the pace of the bar, not the load alone, decides when the switch happens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace game
{
    public class CLoadingScene : MonoBehaviour
    {
        public List<Sprite> NpcImages = new List<Sprite>();
        public Image Photo;
        public Text Name;
        public Text QuoteText;
        private float startTime;
        public float max_timer = 3.0f;

        private bool loading_active;

        public Image progress;
        private float amountSpeed = 1f;

        private static string nameKey = "_name";
        private static string quoteKey = "_quote";

        void Start()
        {
            ChooseCurentImage();


            loading_active = true;

            progress.fillAmount = 0;

            // The in-game menu can leave timeScale at 0, and the bar advances with Time.deltaTime.
            Time.timeScale = 1f;

            // Starting 0.2 s in the past keeps the first division in Update away from zero.
            startTime = Time.time - 0.2f;

            CSceneManager.Instance.StartLoading();
        }

        void Update()
        {
            if (!loading_active)
                return;

            // Speed is load progress per elapsed second, capped at 0.1, so the bar needs at least
            // 10 seconds to fill.
            amountSpeed = Mathf.Min(CSceneManager.Instance.getLoadProgress() / (Time.time - startTime), 0.1f);

            progress.fillAmount += amountSpeed * Time.deltaTime;

            if (progress.fillAmount >= 1f)
            {
                loading_active = false;
                CSceneManager.Instance.ActivateScene();
            }
        }

        private void ChooseCurentImage()
        {
            if (NpcImages.Count <= 0)
                return;
            // The sprite's name plus _name or _quote gives the text keys for the name and the
            // quote.
            Photo.sprite = NpcImages[Random.Range(0, NpcImages.Count)];
            Name.text = TextReplaceController.getTextByKey(Photo.sprite.name + nameKey);
            QuoteText.text = TextReplaceController.getTextByKey(Photo.sprite.name + quoteKey);
        }
    }
}
