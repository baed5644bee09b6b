// Stand-in for UnityEngine.UI.Slider (Unity engine UI): holds its value.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Slider : Behaviour
    {
        public float value;
    }
}
