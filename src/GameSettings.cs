/*
 * Holds static global defaults: build and controller type, unlock and free-gem flags, the starting
 * virtual goods, gem pack sizes, reward levels and daily reward amounts.
 */
using System.Collections.Generic;
using Rewired;

public static class GameSettings
{
    // global settings
    public static Enums.BuildType BuildType = Enums.BuildType.Release;
    public static Enums.ControllerType ControllerType = Enums.ControllerType.Touch;
    public static bool UnlockEverything = false;
    public static bool UnlockAllLevels = false;
    public static bool FreeGems = false;
    public static string[] DefaultVirtualGoods = new string[]{"Car-Police","Wheel-A", "Topper-Police-Lights", "Hood-Police-BumperSpots" };
    /// <summary>
    /// Maps a pack id to its gem count; for example "gem_pack_m" yields 1100.
    /// </summary>
    public static Dictionary<string, int> GemPacks = new Dictionary<string, int>{{ "gem_pack_s", 500}, { "gem_pack_m", 1100}, { "gem_pack_l", 3000 }, { "gem_pack_xl", 6500 }, { "gem_pack_xxl", 10500 }};
    public static int[] RewardLevels = new int[] { 3,10,16,23,29,36,41,48,49,50 };
    public static int[] DailyRewards = new int[] {50,15,75,25 };
}
