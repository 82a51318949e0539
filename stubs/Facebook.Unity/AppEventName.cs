// Stand-in for the Facebook SDK's AppEventName: the event names the game logs.
namespace Facebook.Unity
{
    public static class AppEventName
    {
        public const string AchievedLevel = "AchievedLevel";
    }
}
