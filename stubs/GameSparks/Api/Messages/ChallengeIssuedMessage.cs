// Stand-in for GameSparks.Api.Messages.ChallengeIssuedMessage (GameSparks SDK): a friend challenged the player.
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    public class ChallengeIssuedMessage : GSMessage
    {
        public static Action<ChallengeIssuedMessage> Listener;

        public ChallengeIssuedMessage(GSData data) : base(data)
        {
        }

        public override void NotifyListeners() => Listener?.Invoke(this);
    }
}
