// The host's part, not the game's: starts the game at a scene and runs its frames at 30 a second of
// real time, as Unity's player would. A typed line such as Escape presses that key for one frame.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string scene = args.Length > 0 ? args[0] : "LogoScene";
            float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 20f;
            ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    typed.Enqueue(line.Trim());
            }) { IsBackground = true }.Start();

            SceneManager.sceneBuilder = Scenes.Build;
            SceneManager.LoadScene(scene);
            Stopwatch clock = Stopwatch.StartNew();
            for (int frame = 1; frame <= seconds * 30; frame++)
            {
                while (typed.TryDequeue(out string line))
                {
                    if (Enum.TryParse(line, true, out KeyCode key))
                        Input.Press(key);
                }
                PlayerLoop.Frame(1f / 30);
                long wait = frame * 1000 / 30 - clock.ElapsedMilliseconds;
                if (wait > 0)
                    Thread.Sleep((int)wait);
            }
        }
    }
}
