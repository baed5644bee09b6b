// Stand-in for UnityEngine.UI.GridLayoutGroup (Unity engine UI): holds its cell size and padding.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
        public RectOffset padding = new RectOffset();
    }
}
