/*
 * Shows a "+count" label and a sprite. The label rises from pos by the time elapsed, then its own
 * object is destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    /// <summary> A floating "+count" with the resource's sprite </summary>
    public class CIncomeText : MonoBehaviour
    {
        public IEnumerator show(int count, Sprite sprite, Vector3 pos, bool isDoorPosition)
        {
            gameObject.SetActive(true);
            GetComponentInChildren<Text>().text = "+" + count;
            GetComponentInChildren<Image>().sprite = sprite;
            // rises for a second
            for (float t = 0f; t < 1f; t += Time.deltaTime)
            {
                // The height added is the sum of the frame times so far, so at 30 frames a second
                // the label ends close to pos.y + 1.
                transform.position = new Vector3(pos.x, pos.y + t, pos.z);
                yield return null;
            }
            Destroy(gameObject);
        }
    }
}
