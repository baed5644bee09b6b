// Stand-in for GameSparks.Api.Messages.AchievementEarnedMessage (GameSparks SDK): the player earned an achievement.
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    /// <summary>
    /// Unlike the SDK class, this stub exposes only the name and the short code.
    /// </summary>
    public class AchievementEarnedMessage : GSMessage
    {
        public static Action<AchievementEarnedMessage> Listener;

        public AchievementEarnedMessage(GSData data) : base(data)
        {
        }

        public string AchievementName => Data.GetString("achievementName");

        public string AchievementShortCode => Data.GetString("achievementShortCode");

        public override void NotifyListeners() => Listener?.Invoke(this);
    }
}
