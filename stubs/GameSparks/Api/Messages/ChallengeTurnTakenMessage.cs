// Stand-in for GameSparks.Api.Messages.ChallengeTurnTakenMessage (GameSparks SDK): a turn was taken in a challenge.
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    public class ChallengeTurnTakenMessage : GSMessage
    {
        public static Action<ChallengeTurnTakenMessage> Listener;

        public ChallengeTurnTakenMessage(GSData data) : base(data)
        {
        }

        public override void NotifyListeners() => Listener?.Invoke(this);
    }
}
