// Stand-in for UnityEngine.UI.ScrollRect (Unity engine UI): holds its scroll position.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;
    }
}
