// Stand-in for Rewired.ReInput (Rewired input): the players.
namespace Rewired
{
    public static class ReInput
    {
        public static PlayerHelper players { get; } = new PlayerHelper();

        public sealed class PlayerHelper
        {
            public Player GetPlayer(int playerId)
            {
                return new Player();
            }
        }
    }
}
