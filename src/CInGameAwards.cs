using UnityEngine;

namespace game
{
    /// <summary> The player's totals over all levels </summary>
    public class CInGameAwards : MonoBehaviour
    {
        public static CInGameAwards Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        /// <summary> Adds the level's counts to the profile's totals </summary>
        public void saveResults()
        {
            CProfileManager.setProperty("resource_collected", CProfileManager.getProperty("resource_collected") + CLevelController.Instance.resource_collected);
            CProfileManager.setProperty("buildings_built", CProfileManager.getProperty("buildings_built") + CLevelController.Instance.buildings_built);
        }
    }
}
