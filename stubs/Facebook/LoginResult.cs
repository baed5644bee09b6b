// Stand-in for Facebook.Unity's login result (Facebook SDK).
namespace Facebook.Unity
{
    public class LoginResult
    {
        public string Error { get; internal set; }

        public bool Cancelled { get; internal set; }
    }
}
