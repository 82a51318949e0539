// Stand-in for the Unity engine's Application: the platform, OpenURL (logged) and Quit (ends the
// host).
namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            Debug.Log("Quit");
            Engine.QuitRequested = true;
        }
    }
}
