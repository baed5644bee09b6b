// Stand-in for UnityEngine.SkinnedMeshRenderer (Unity engine).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
