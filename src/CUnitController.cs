using UnityEngine;

namespace game
{
    /// <summary> The player's unit </summary>
    public class CUnitController : MonoBehaviour
    {
        /// <summary> waypoint index the unit stands on </summary>
        public int place_pos;
        public Vector3 door_position;

        public static CUnitController Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        public void LevelStart()
        {
            transform.position = CWaypoins.Instance.getPoint(place_pos).transform.position;
        }

        /// <summary> Starts the dance; true, a fail, when the medal timer has no medal left </summary>
        public bool endLevelDance()
        {
            GetComponent<Animator>().enabled = true;
            return CLevelTiming.Instance.medal <= 0;
        }
    }
}
