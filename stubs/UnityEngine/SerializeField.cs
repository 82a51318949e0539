// Stand-in for the Unity engine's SerializeField: a non-public field that the serializer keeps.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute
    {
    }
}
