// Stand-in for Facebook.Unity's share result (Facebook SDK).
namespace Facebook.Unity
{
    public class ShareResult
    {
        public string Error { get; internal set; }

        public bool Cancelled { get; internal set; }
    }
}
