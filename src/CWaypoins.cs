using System.Collections.Generic;
using UnityEngine;

namespace game
{
    /// <summary> The level's waypoints: its child points, by index </summary>
    public class CWaypoins : MonoBehaviour
    {
        private CWaypoint[] points;

        public static CWaypoins Instance { get; private set; }

        void Awake()
        {
            Instance = this;
            points = GetComponentsInChildren<CWaypoint>(true);
        }

        public CWaypoint getPoint(int index)
        {
            return points[index];
        }

        /// <summary> true for a point with one neighbour </summary>
        public bool IsLeaf(int index)
        {
            return index >= 0 && points[index].neighbours.Length == 1;
        }

        /// <summary>
        /// Sets search_type to the steps from start for every point reached, -1 for the rest. A danger
        /// point is reached but not passed, unless it is the start.
        /// </summary>
        public void MarkAllReachablePointFrom(int start)
        {
            foreach (CWaypoint point in points)
                point.search_type = -1;
            points[start].search_type = 0;
            Queue<int> queue = new Queue<int>();
            queue.Enqueue(start);
            while (queue.Count > 0)
            {
                CWaypoint point = points[queue.Dequeue()];
                if (point.isDanger && point != points[start])
                    continue;
                foreach (int next in point.neighbours)
                {
                    if (points[next].search_type >= 0)
                        continue;
                    points[next].search_type = point.search_type + 1;
                    queue.Enqueue(next);
                }
            }
        }
    }
}
