using System;
using System.Collections;
using UnityEngine;

namespace game
{
    [Serializable]
    public class CUniversalObjectConfig
    {
        public int current_stage;
    }

    /// <summary> A level object on a waypoint: a building, a tree, a mine... </summary>
    public class CUniversalObject : MonoBehaviour
    {
        public string Name;
        /// <summary> waypoint index the object stands on </summary>
        public int place_pos;
        public CUniversalObjectConfig config = new CUniversalObjectConfig();
        private float alarm_time = 3f;

        public void LevelStart()
        {
            transform.position = CWaypoins.Instance.getPoint(place_pos).transform.position;
        }

        /// <summary> Shows the mark that the unit can reach this object </summary>
        public void SetReachableMarkActiv(bool isActive)
        {
            transform.Find("reachable_mark").gameObject.SetActive(isActive);
        }

        public void StartAlarm()
        {
            StartCoroutine(showAlarm());
        }

        private IEnumerator showAlarm()
        {
            GameObject alarm = transform.Find("alarm").gameObject;
            alarm.SetActive(true);
            yield return new WaitForSeconds(alarm_time);
            alarm.SetActive(false);
        }
    }
}
