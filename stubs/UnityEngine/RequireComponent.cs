// Stand-in for the Unity engine's RequireComponent, an editor rule with no effect here.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class RequireComponent : System.Attribute
    {
        public RequireComponent(System.Type type, System.Type type2)
        {
        }
    }
}
