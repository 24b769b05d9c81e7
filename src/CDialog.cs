/*
 * Holds the level's dialog panel, which InGameDialog.StartInGameDialog shows.
 */
using UnityEngine;

namespace game
{
    public class CDialog : MonoBehaviour
    {
        public GameObject dialog_panel;
    }
}
