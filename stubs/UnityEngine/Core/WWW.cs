// Stand-in for UnityEngine.WWW (Unity engine): a web request that completes at once with no error and a blank texture (no servers here).
namespace UnityEngine
{
    public class WWW
    {
        public WWW(string url)
        {
        }

        public WWW(string url, WWWForm form)
        {
        }

        public bool isDone => true;

        public string error => null;

        public Texture2D texture => new Texture2D(2, 2);
    }
}
