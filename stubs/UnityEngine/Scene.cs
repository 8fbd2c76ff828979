// Stand-in for Unity's UnityEngine.SceneManagement: src/ only imports it (`using UnityEngine.SceneManagement;`) and calls nothing in it.
namespace UnityEngine.SceneManagement
{
    // A namespace is only seen by the compiler once it holds a type, so this empty one keeps the using valid.
    internal static class Placeholder
    {
    }
}
