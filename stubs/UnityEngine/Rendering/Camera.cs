// Stand-in for UnityEngine.Camera (Unity engine): Camera.main is the enabled camera tagged MainCamera; rendering draws nothing.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        public void Render()
        {
        }
    }
}
