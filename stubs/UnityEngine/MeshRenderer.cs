// Stand-in for the Unity engine's MeshRenderer (no renderer: it only holds its state).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
