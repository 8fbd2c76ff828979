// Stand-in for Unity's UnityEngine.SceneManagement: one scene, built by the Player; LoadScene asks the Player to rebuild it.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return true; } }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>Raised by LoadScene with the scene name or index; the Player rebuilds the scene.</summary>
        public static event Action<string> LoadRequested;
        public static Scene GetActiveScene() { return new Scene { name = "Main", buildIndex = 0 }; }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadRequested?.Invoke(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { LoadRequested?.Invoke(sceneBuildIndex.ToString()); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
    }
}
