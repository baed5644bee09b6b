// Stand-in for Crosstales.OnlineCheck.OnlineCheck (Online Check asset): whether the internet is reachable.
namespace Crosstales.OnlineCheck
{
    public static class OnlineCheck
    {
        // Host-side setter: tests set false to play offline.
        public static bool isInternetAvailable { get; set; } = true;
    }
}
