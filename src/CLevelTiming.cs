/*
 * Counts down the medal times for the level and tracks total play time. game_main_timer grows
 * every frame. Unless easy mode or StopTimer is in effect, the current medal's bar drains, and
 * when its time runs out a sound plays, the medal is lost and the next lower medal starts from
 * zero. ChangeCurentTimer shifts both the countdown and externalChangedTime, and a negative shift
 * plays a freeze effect. CLevelResult reads medal and both timers at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    public class CLevelTiming : MonoBehaviour
    {
        private float gameCurrentTimer;
        /// <summary>
        /// Limits by medal index: 3 medals use timers[2] (the config's gold time), 2 medals use 80
        /// s and 1 medal uses 60 s.
        /// </summary>
        private float[] timers = new float[3];
        public Image[] medalImages;
        public Image freezeImage;
        public ParticleSystem snowParticle;

        public Animator[] medalAnimator;

        private bool isRelaxMode;

        public AudioClip Timeout;
        private AudioSource audioSource;

        /// <summary> full main game timer </summary>
        public float game_main_timer { get; private set; }

        /// <summary> external time change - for pause or speedup </summary>
        public float externalChangedTime { get; private set; }

        public int medal { get; private set; }

        void OnEnable()
        {
            // Set in OnEnable so that Instance and the starting 3 medals exist before any Start
            // method runs.
            Instance = this;
            medal = 3;
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        public static CLevelTiming Instance { get; private set; }

        void Start()
        {
            // Without a level config, the start setup is skipped.
            if (!CLevelConfig.Instance)
                return;

            externalChangedTime = 0;

            timers = new float[] { 60f, 80f, CLevelConfig.Instance.Gold_time };

            // Easy mode hides every child UI object and stops the countdown; game_main_timer still
            // runs.
            isRelaxMode = CProfileManager.isExist() && CProfileManager.CurrentProfileDifficulty == DIFFICULTY_NAMES.EASY;
            if (isRelaxMode)
            {
                for (int i = 0; i < transform.childCount; i++)
                    transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        public void StopTimer()
        {
            // Reuses the easy-mode flag, so only the medal countdown stops.
            isRelaxMode = true;
        }

        // Update is called once per frame
        void Update()
        {
            game_main_timer += Time.deltaTime;
            if (isRelaxMode)
                return;
            gameCurrentTimer += Time.deltaTime;

            // When no medal is left, nothing more drains.
            int medalIndex = medal - 1;
            if (medalIndex < 0)
                return;
            float timer = timers[medalIndex];

            // Fraction of the current medal time left: with 80 s and 20 s gone it is 0.75. The
            // fill only moves down, so time given back later does not refill the bar.
            float fractionLeft = (timer - gameCurrentTimer) / timer;
            if (medalImages[medalIndex].fillAmount > fractionLeft)
            {
                medalImages[medalIndex].fillAmount = fractionLeft;
            }

            if (fractionLeft <= 0)
            {
                CSoundManager.StartSound(this, audioSource, Timeout);

                medalImages[medalIndex].gameObject.SetActive(false);
                if (medalAnimator[medalIndex])
                {
                    medalAnimator[medalIndex].enabled = true;
                }

                medal--;
                // The next medal starts from zero, and any overshoot past the limit is dropped.
                gameCurrentTimer = 0;
            }
        }

        public void ChangeCurentTimer(float delta)
        {
            // A negative delta gives back countdown time and also lowers the total time that
            // CLevelResult shows.
            gameCurrentTimer += delta;
            externalChangedTime += delta;

            if (delta < 0)
            {
                StartCoroutine(setFreezePause(10));
            }
        }

        public IEnumerator setFreezePause(float duration)
        {
            Color _color = freezeImage.color;
            snowParticle.Play();
            // Fades the overlay in over about one second of frame time, holds for duration minus 2
            // seconds, and fades out over about one second, so the effect lasts about duration
            // seconds.
            for (float alpha = 0.0f; alpha <= 1f; alpha += Time.deltaTime)
            {
                _color.a = alpha;
                freezeImage.color = _color;
                yield return null;
            }

            yield return new WaitForSeconds(duration - 2);

            snowParticle.Stop();

            for (float alpha = 1.0f; alpha >= 0f; alpha -= Time.deltaTime)
            {
                _color.a = alpha;
                freezeImage.color = _color;
                yield return null;
            }
            yield break;
        }
    }
}
