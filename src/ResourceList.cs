using System;
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    /// <summary>
    /// Resource counts keyed by sprite; a missing resource counts 0.
    /// </summary>
    public class ResourceList : Dictionary<Sprite, int>
    {
        /// <summary> The base resources of the level, in the order of the resource Texts </summary>
        public static Sprite[] BaseResources = new Sprite[0];

        public ResourceList() { }

        /// <summary> counts[i] of BaseResources[i] </summary>
        public ResourceList(int[] counts)
        {
            for (int i = 0; i < counts.Length; i++)
                AddResource(BaseResources[i], counts[i]);
        }

        public new int this[Sprite key]
        {
            get { return TryGetValue(key, out int count) ? count : 0; }
            set { base[key] = value; }
        }

        public void AddResource(Sprite sprite, int count)
        {
            this[sprite] += count;
        }

        public void AddResourceList(ResourceList list)
        {
            foreach (var elem in list)
                AddResource(elem.Key, elem.Value);
        }

        public void RemResourceList(ResourceList list)
        {
            foreach (var elem in list)
                AddResource(elem.Key, -elem.Value);
        }

        public ResourceList Copy()
        {
            ResourceList copy = new ResourceList();
            copy.AddResourceList(this);
            return copy;
        }

        /// <summary> true when a covers every count of b </summary>
        public static bool operator >=(ResourceList a, ResourceList b)
        {
            foreach (var elem in b)
            {
                if (a[elem.Key] < elem.Value)
                    return false;
            }
            return true;
        }

        public static bool operator <=(ResourceList a, ResourceList b)
        {
            return b >= a;
        }

        public static bool isBase(Sprite sprite)
        {
            return Array.IndexOf(BaseResources, sprite) >= 0;
        }

        /// <summary> false for hidden resources, whose sprite name starts with "hiden_" </summary>
        public static bool isNeedShow(Sprite sprite)
        {
            return !sprite.name.StartsWith("hiden_");
        }
    }
}
