using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    /// <summary> The inventory bar: slots of non-base items with their counts </summary>
    public class CUIinventory : MonoBehaviour
    {
        /// <summary> slot images, each with a Text child for the count </summary>
        public List<Image> slots = new List<Image>();
        private ResourceList counts = new ResourceList();

        private static CUIinventory Instance;

        void Awake()
        {
            Instance = this;
        }

        /// <summary> Shows the item's new count in its slot, or the first free one; at 0 the slot is freed </summary>
        public static void ChangeInventoryObject(Sprite sprite, int delta)
        {
            Instance.counts.AddResource(sprite, delta);
            int count = Instance.counts[sprite];
            Image slot = Instance.slots.Find(s => s.sprite == sprite) ?? Instance.slots.Find(s => s.sprite == null);
            slot.sprite = count > 0 ? sprite : null;
            slot.GetComponentInChildren<Text>().text = count > 0 ? count.ToString() : string.Empty;
        }
    }
}
