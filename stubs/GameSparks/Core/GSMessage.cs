// Stand-in for GameSparks.Core.GSMessage (GameSparks SDK): a message pushed by the back end to its listeners.
using System;
using System.Collections.Generic;

namespace GameSparks.Core
{
    public abstract class GSMessage
    {
        /// <summary>Script message factories by ".ScriptMessage_" + extCode.</summary>
        public static Dictionary<string, Func<GSData, GSMessage>> handlers =
            new Dictionary<string, Func<GSData, GSMessage>>();

        protected GSMessage(GSData data)
        {
            Data = data;
        }

        protected GSData Data { get; }

        public string Title => Data.GetString("title");

        public string Summary => Data.GetString("summary");

        public abstract void NotifyListeners();
    }
}
