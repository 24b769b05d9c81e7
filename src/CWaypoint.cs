using UnityEngine;

namespace game
{
    /// <summary> One point of CWaypoins </summary>
    public class CWaypoint : MonoBehaviour
    {
        /// <summary> indexes of the points joined to this one </summary>
        public int[] neighbours = new int[0];
        /// <summary> steps from the last search's start, -1 when not reached </summary>
        public int search_type = -1;
        public bool isDanger { get; private set; }

        public void setDanger(bool danger)
        {
            isDanger = danger;
        }
    }
}
