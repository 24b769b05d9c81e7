using UnityEngine;
using UnityEngine.Events;

namespace game
{
    /// <summary> The level's settings, one in each level scene </summary>
    public class CLevelConfig : MonoBehaviour
    {
        public ResourceList start_resorce = new ResourceList();
        /// <summary> seconds to keep the gold medal </summary>
        public float Gold_time;
        /// <summary> the cartoon scene after the level, "" for none </summary>
        public string next_cartoon = string.Empty;
        public UnityEvent EndLevelEvent;

        public static CLevelConfig Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }
    }
}
