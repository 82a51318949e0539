// Stand-in for the Unity engine's SpaceAttribute, an Inspector hint with no effect here.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : System.Attribute
    {
    }
}
