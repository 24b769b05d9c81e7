using UnityEngine;
using UnityEngine.SceneManagement;

namespace game
{
    /// <summary>
    /// Moves between scenes through the loading scene, which loads the next one while it shows.
    /// </summary>
    public class CSceneManager
    {
        public static CSceneManager Instance { get; } = new CSceneManager();

        private string nextScene;
        private AsyncOperation loading;

        /// <param name="withoutLoading">straight there, without the loading scene</param>
        public void moveToScene(string sceneName, bool withoutLoading)
        {
            if (withoutLoading)
            {
                SceneManager.LoadScene(sceneName);
                return;
            }
            nextScene = sceneName;
            SceneManager.LoadScene("LoadingScene");
        }

        /// <summary> Starts loading the waiting scene, held back until ActivateScene </summary>
        public void StartLoading()
        {
            loading = SceneManager.LoadSceneAsync(nextScene);
            loading.allowSceneActivation = false;
        }

        public float getLoadProgress()
        {
            return loading == null ? 0f : loading.progress;
        }

        public void ActivateScene()
        {
            loading.allowSceneActivation = true;
        }
    }
}
