// Stand-in for UnityEngine.UI.Image (Unity engine UI): holds its sprite and fill amount.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }
}
