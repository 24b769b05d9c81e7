// A plain stand-in for the Unity engine, not Unity itself: values, assets and the components that draw,
// sound or collide. Nothing is drawn; a played clip prints one line.
using System;
using System.Buffers.Binary;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator /(Vector2 v, float d) => new Vector2(v.x / d, v.y / d);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary> Takes a PNG's width and height from its header; no pixels are kept </summary>
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            if (data.Length < 24)
                return false;
            width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            return true;
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        /// <summary>
        /// Texture, pivot and pixelsPerUnit are ignored here and the sprite keeps only its rect,
        /// while Unity's sprite also keeps them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { rect = rect };
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Console.WriteLine("[sound] " + clip.name);
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class Animator : Behaviour
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
