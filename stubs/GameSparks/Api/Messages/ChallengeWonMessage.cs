// Stand-in for GameSparks.Api.Messages.ChallengeWonMessage (GameSparks SDK): the player won a challenge.
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    public class ChallengeWonMessage : GSMessage
    {
        public static Action<ChallengeWonMessage> Listener;

        public ChallengeWonMessage(GSData data) : base(data)
        {
        }

        public override void NotifyListeners() => Listener?.Invoke(this);
    }
}
