// Stand-in for UnityEngine.Texture (Unity engine): an image of a size.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }
}
