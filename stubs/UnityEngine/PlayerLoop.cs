// A plain stand-in for the Unity engine, not Unity itself: the frame loop, scene loading, time, input
// and the engine's small helpers. The screen is not rebuilt: a run prints what it would show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary> Runs one frame at a time, as Unity's player does; the host calls Frame </summary>
    public static class PlayerLoop
    {
        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float wait;
            public int frame;
        }

        internal static List<Coroutine> coroutines = new List<Coroutine>();
        private static int frameCount;

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine, frame = frameCount };
            if (Advance(c))
                coroutines.Add(c);
        }

        private static bool Advance(Coroutine c)
        {
            if (!c.routine.MoveNext())
                return false;
            c.wait = c.routine.Current is WaitForSeconds w ? w.seconds : 0;
            return true;
        }

        private static bool Runs(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary> One frame of dt seconds: a waiting scene load, Start, Update, then coroutines </summary>
        public static void Frame(float dt)
        {
            SceneManager.BeginFrame();
            Input.NextFrame();
            frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour b in scripts.Where(b => !b.started))
            {
                if (Runs(b))
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            foreach (MonoBehaviour b in scripts)
            {
                if (b.started && Runs(b))
                    b.Send("Update");
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.frame == frameCount || !coroutines.Contains(c))
                    continue;
                c.wait -= Time.deltaTime;
                if (!c.owner || (c.wait <= 0 && !Advance(c)))
                    coroutines.Remove(c);
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32
    }

    public static class Input
    {
        private static HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> next = new HashSet<KeyCode>();

        /// <summary> The host presses a key: it is down for the next frame only </summary>
        public static void Press(KeyCode key) => next.Add(key);

        internal static void NextFrame()
        {
            down = next;
            next = new HashSet<KeyCode>();
        }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool anyKeyDown => down.Count > 0;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[log] " + message);
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        /// <summary> An int from min up to but not including max </summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public static float Min(float a, float b) => Math.Min(a, b);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public class AsyncOperation
    {
        internal string scene;
        public float progress;
        public bool allowSceneActivation = true;
    }

    public static class SceneManager
    {
        /// <summary> The host's part: makes every object of the scene of that name </summary>
        public static Action<string> sceneBuilder;
        internal static bool building;
        private static Scene active;
        private static string next;
        private static AsyncOperation waiting;

        public static Scene GetActiveScene() => active;

        /// <summary> The scene loads at the start of the next frame </summary>
        public static void LoadScene(string name) => next = name;

        /// <summary> Loaded by the next frame (progress 0.9), it waits there until allowSceneActivation </summary>
        public static AsyncOperation LoadSceneAsync(string name) => waiting = new AsyncOperation { scene = name };

        internal static void BeginFrame()
        {
            if (waiting != null)
            {
                if (waiting.progress < 0.9f)
                    waiting.progress = 0.9f;
                else if (waiting.allowSceneActivation)
                {
                    next = waiting.scene;
                    waiting.progress = 1f;
                    waiting = null;
                }
            }
            if (next == null)
                return;
            active = new Scene { name = next };
            next = null;
            foreach (GameObject g in GameObject.all.ToArray())
                Object.Destroy(g);
            Console.WriteLine("[scene] " + active.name);

            building = true;
            sceneBuilder(active.name);
            building = false;
            Component[] components = GameObject.all.SelectMany(g => g.components).ToArray();
            foreach (var c in components.OfType<ISerializationCallbackReceiver>())
                c.OnAfterDeserialize();
            foreach (Component c in components.Where(c => c.gameObject.activeInHierarchy))
                c.Enable();
        }
    }
}
