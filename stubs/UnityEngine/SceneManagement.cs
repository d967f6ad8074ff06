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
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            EngineLoop.RequestScene(sceneBuildIndex, mode);
        }
    }
}
