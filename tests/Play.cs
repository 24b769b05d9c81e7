using System.Linq;
using example;
using game;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary> Loads the example's scenes through the engine stand-in and steps frames without waiting </summary>
    public abstract class Play
    {
        protected Play()
        {
            SceneManager.sceneBuilder = Scenes.Build;
            Time.timeScale = 1f;
        }

        protected static string Scene => SceneManager.GetActiveScene().name;

        protected static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            PlayerLoop.Frame(0.1f);
        }

        /// <summary> An active object's component by the object's name </summary>
        protected static T Get<T>(string name) where T : Component
        {
            return Object.FindObjectsOfType<T>().First(c => c.gameObject.name == name);
        }

        /// <summary> A part of the level object by name, shown or not </summary>
        protected static GameObject Part(string name)
        {
            return CommonIncludes.getChildGameObject(CLevelController.Instance.gameObject, name);
        }

        protected static bool Shown(CUniversalObject obj, string part)
        {
            return obj.transform.Find(part).gameObject.activeSelf;
        }

        /// <summary> Frames of 0.1 s </summary>
        protected static void Run(float seconds)
        {
            for (int i = 0; i < (int)(seconds * 10 + 0.5f); i++)
                PlayerLoop.Frame(0.1f);
        }
    }
}
