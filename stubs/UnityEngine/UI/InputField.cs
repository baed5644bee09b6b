// Stand-in for UnityEngine.UI.InputField (Unity engine UI): holds the text typed.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class InputField : Behaviour
    {
        public string text = "";
    }
}
