using UnityEngine;

namespace game
{
    /// <summary> The dialog shown at the level's end </summary>
    public class InGameDialog : MonoBehaviour
    {
        public void StartInGameDialog()
        {
            GetComponent<CDialog>().dialog_panel.SetActive(true);
        }
    }
}
