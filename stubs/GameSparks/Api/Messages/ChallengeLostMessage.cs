// Stand-in for GameSparks.Api.Messages.ChallengeLostMessage (GameSparks SDK): the player lost a challenge.
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    public class ChallengeLostMessage : GSMessage
    {
        public static Action<ChallengeLostMessage> Listener;

        public ChallengeLostMessage(GSData data) : base(data)
        {
        }

        public override void NotifyListeners() => Listener?.Invoke(this);
    }
}
