// Stand-in for UnityEngine.Collider (Unity engine): a trigger or solid shape; contacts reach scripts only when the host sends them.
namespace UnityEngine
{
    public class Collider : Component
    {
    }
}
