// Stand-in for the Unity engine's Debug: messages go to stderr and to the engine's log.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Write(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Engine.Write("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Engine.Write("Error: " + message);
        }
    }
}
