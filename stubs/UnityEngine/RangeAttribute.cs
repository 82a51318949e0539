// Stand-in for the Unity engine's RangeAttribute, an Inspector hint with no effect here.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class RangeAttribute : System.Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
