// Stand-in for UnityEngine.UI.Text (Unity engine UI): holds its text.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
    }
}
