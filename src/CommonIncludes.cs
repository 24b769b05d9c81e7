using System.IO;
using UnityEngine;

namespace game
{
    public static class CommonIncludes
    {
        /// <summary> A NaN position: "no position given" </summary>
        public static readonly Vector3 NanVector3 = new Vector3(float.NaN, float.NaN, float.NaN);

        /// <summary> The object of that name at any depth below fromObject, inactive too; null when absent </summary>
        public static GameObject getChildGameObject(GameObject fromObject, string name)
        {
            foreach (Transform t in fromObject.GetComponentsInChildren<Transform>(true))
            {
                if (t.gameObject.name == name)
                    return t.gameObject;
            }
            return null;
        }

        /// <summary> A sprite of the whole image in the file, named after the file </summary>
        public static Sprite LoadNewSprite(string filePath, float pixelsPerUnit, bool markNonReadable)
        {
            Texture2D texture = new Texture2D(2, 2);
            if (!texture.LoadImage(File.ReadAllBytes(filePath), markNonReadable))
                return null;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), pixelsPerUnit);
            sprite.name = Path.GetFileNameWithoutExtension(filePath);
            return sprite;
        }
    }
}
