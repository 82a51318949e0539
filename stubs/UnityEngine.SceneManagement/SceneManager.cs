// Stand-in for the Unity engine's SceneManager: a scene registered by the host is built at the end
// of the frame, after everything but the DontDestroyOnLoad objects is destroyed.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.ActiveScene };
        }
    }
}
