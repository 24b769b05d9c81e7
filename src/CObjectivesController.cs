using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    /// <summary> count objects named name at stage stage are wanted </summary>
    [Serializable]
    public class CObjective
    {
        public string name;
        public int stage;
        public int count;
        public Text text;
    }

    /// <summary> The level's objectives; the level is complete once every one is met </summary>
    public class CObjectivesController : MonoBehaviour
    {
        public List<CObjective> objectives = new List<CObjective>();

        public void UpdateReadyInfo(string objectName)
        {
            bool all_done = true;
            foreach (CObjective objective in objectives)
            {
                int done = CLevelController.Instance.getObjectCount(objective.name, objective.stage);
                if (objective.name == objectName)
                    objective.text.text = done + "/" + objective.count;
                all_done &= done >= objective.count;
            }
            if (all_done)
                CLevelController.Instance.setLevelComplete();
        }
    }
}
