// Stand-in for GameSparks.Api.Messages.ScriptMessage (GameSparks SDK): a message sent by cloud code (extCode); the
// game's generated subclasses register in GSMessage.handlers and notify their own Listener.
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    public class ScriptMessage : GSMessage
    {
        public ScriptMessage(GSData data) : base(data)
        {
        }

        /// <summary>A script message with no generated class reaches no listener.</summary>
        public override void NotifyListeners()
        {
        }
    }
}
