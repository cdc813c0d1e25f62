// Stand-in for UnityEngine.SceneManagement: loading a scene records its name in Host.LoadedScene.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.LoadedScene = sceneName;
    }
}
