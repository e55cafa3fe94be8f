// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): scene loads run at the end of the frame.
using StandIn;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // All objects but DontDestroyOnLoad ones go at the end of the frame; then StandIn.Engine.SceneLoader builds the scene.
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
