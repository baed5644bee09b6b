// Stand-in for GameSparks.Api.Messages.ChallengeChangedMessage (GameSparks SDK): a challenge changed.
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    /// <summary>
    /// Unlike the SDK class, this stub exposes no challenge fields.
    /// </summary>
    public class ChallengeChangedMessage : GSMessage
    {
        public static Action<ChallengeChangedMessage> Listener;

        public ChallengeChangedMessage(GSData data) : base(data)
        {
        }

        public override void NotifyListeners() => Listener?.Invoke(this);
    }
}
