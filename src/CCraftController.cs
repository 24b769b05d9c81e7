using UnityEngine;

namespace game
{
    /// <summary> The craft panel of the level </summary>
    public class CCraftController : MonoBehaviour
    {
        public static CCraftController Instance { get; private set; }

        public bool panel_visible
        {
            get { return gameObject.activeSelf; }
        }

        /// <summary> Called by CLevelController.Awake, while the panel may still be hidden </summary>
        public void LevelControlAwake()
        {
            Instance = this;
        }
    }
}
