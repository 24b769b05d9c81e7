using UnityEngine;

namespace game
{
    /// <summary> The speech bubble of the level </summary>
    public class CBubble : MonoBehaviour
    {
        public GameObject bubble;

        public void hideBubble()
        {
            bubble.SetActive(false);
        }
    }
}
