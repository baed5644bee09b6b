// Stand-in for UnityEngine.UI.Graphic (Unity engine UI): a UI element on a RectTransform holding its colour and material.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
    }
}
