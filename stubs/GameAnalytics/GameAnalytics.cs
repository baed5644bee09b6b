// Stand-in for GameAnalyticsSDK.GameAnalytics (GameAnalytics SDK): records the events sent after
// Initialize; as with the SDK, events before Initialize (no analytics consent) are dropped.
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }

    public static class GameAnalytics
    {
        // Host-side: the events sent, e.g. "Progression:Complete:User:Intro", "Design:Performance:FPS:Drift Session".
        public static readonly List<string> Events = new List<string>();

        // Host-side: true once Initialize ran; tests set it false to start over.
        public static bool Initialized;

        public static void Initialize()
        {
            Initialized = true;
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            Record("Progression:" + progressionStatus + ":" + progression01 + ":" + progression02);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            Record("Progression:" + progressionStatus + ":" + progression01 + ":" + progression02 + ":" + progression03);
        }

        public static void NewDesignEvent(string eventName)
        {
            Record("Design:" + eventName);
        }

        private static void Record(string gaEvent)
        {
            if (Initialized)
            {
                Events.Add(gaEvent);
            }
        }
    }
}
