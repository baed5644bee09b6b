// Stand-in for UnityEngine.QualitySettings (Unity engine): Unity's six default quality levels; the chosen
// level is kept in the player prefs, as Unity keeps it, so it lasts to the next start.
using System;

namespace UnityEngine
{
    public static class QualitySettings
    {
        private static readonly string[] _names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        public static string[] names => (string[])_names.Clone();

        public static float shadowDistance { get; set; } = 40f;

        public static int GetQualityLevel()
        {
            return PlayerPrefs.GetInt("UnityGraphicsQuality", 5);
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            PlayerPrefs.SetInt("UnityGraphicsQuality", Math.Clamp(index, 0, _names.Length - 1));
        }

        internal static void Reset()
        {
            shadowDistance = 40f;
        }
    }
}
