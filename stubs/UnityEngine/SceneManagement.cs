// Stand-in for the Unity engine: UnityEngine.SceneManagement. A load happens at the end of the frame through
// EngineLoop.LoadSceneHandler, which the host sets.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            EngineLoop.RequestScene(sceneBuildIndex, mode);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            EngineLoop.RequestScene(EngineLoop.SceneIndex(sceneName), mode);
        }
    }
}
