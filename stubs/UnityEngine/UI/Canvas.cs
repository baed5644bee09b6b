// Stand-in for UnityEngine.Canvas (Unity engine UI): the root of a UI.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
    }
}
