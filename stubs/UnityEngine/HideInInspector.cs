// Stand-in for the Unity engine's HideInInspector: the field is still serialized.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class HideInInspector : System.Attribute
    {
    }
}
