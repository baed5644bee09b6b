// Stand-in for GameSparks.Core.GS (GameSparks SDK): the connection; Reset logs the player out.
namespace GameSparks.Core
{
    public static class GS
    {
        public static void Reset()
        {
            GSBackend.Authenticated = false;
        }
    }
}
