// Stand-in for the Facebook SDK's AppEventParameterName: the event parameters the game logs.
namespace Facebook.Unity
{
    public static class AppEventParameterName
    {
        public const string Level = "Level";
    }
}
