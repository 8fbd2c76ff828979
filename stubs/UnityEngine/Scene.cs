// Stand-in for Unity's UnityEngine.SceneManagement: one scene, built by the Player; LoadScene asks the Player to rebuild it.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Raised by LoadScene with the scene name; the Player rebuilds the scene.</summary>
        public static event Action<string> LoadRequested;
        public static void LoadScene(string sceneName) { LoadRequested?.Invoke(sceneName); }
    }
}
