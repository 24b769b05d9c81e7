/*
 * Static helpers over the global AudioListener. Volume follows the profile's sound_off flag, pause
 * stops or resumes all audio, and StartSound plays a clip on a source.
 */
using UnityEngine;

namespace game
{
    public static class CSoundManager
    {
        /// <summary> Silent when the profile has sound_off=1 </summary>
        public static void SetAllSoundVolume()
        {
            AudioListener.volume = CProfileManager.getProperty("sound_off") == 1 ? 0f : 1f;
        }

        public static void SetAllSoundPause(bool pause)
        {
            AudioListener.pause = pause;
        }

        public static void StartSound(MonoBehaviour caller, AudioSource source, AudioClip clip)
        {
            // Nothing plays when the source or the clip is null or destroyed.
            if (source && clip)
            {
                source.clip = clip;
                source.Play();
            }
        }
    }
}
