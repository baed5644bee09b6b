/*
 * Defines the game's shared enumerations in the Enums namespace. No member is given an explicit
 * value, so each member's int value is its position counted from zero, and the first member is the
 * enum's default. For example, Rookie is 0 and Professional is 3.
 */
using UnityEngine;

namespace Enums
{
    public enum AttributePosition
    {
        HoodFront,
        HoodTop,
        TopperFront,
        TopperMiddle,
        TopperBack,
        TopperLarge
    }

    public enum AttributeType
    {
        Hood,
        Topper,
        Wheel
    }

    public enum BuildType
    {
        Release,
        Develop,
        Demo
    }

    public enum ControllerType
    {
        Touch,
        Gamepad
    }

    public enum Difficulty
    {
        Rookie,
        Amateur,
        SemiPro,
        Professional
    }

    public enum Direction
    {
        Forward,
        Left,
        Right
    }

    /// <summary>
    /// Inside the Enums namespace this name is found before System.Environment, so code there that
    /// needs the system class must fully qualify it.
    /// </summary>
    public enum Environment
    {
        City,
        Desert,
        Asia,
        Industrial
    }

    public enum FireState
    {
        None,
        Smoke,
        Flame,
        Fire
    }

    public enum GameMode
    {
        Tutorial,
        Career,
        Endless,
        Challenge

    }
    public enum LeaderboardType
    {
        Global,
        Local,
        Social
    }



    public enum LevelType
    {
        Standard,
        Procedural,
        Challenge
    }

    public enum LoginPlatform
    {
        Facebook, GooglePlay, GameCenter, Device
    }

    public enum Sound
    {
        Select,
        Swipe,
        Garage
    }

    /// <summary>
    /// Turning chunks come in Left and Right pairs, with Left one below Right. For example,
    /// CornerLeft is 1 and CornerRight is 2.
    /// </summary>
    public enum TrackChunk
    {
        Straight,

        CornerLeft,
        CornerRight,

        CornerEasyLeft,
        CornerEasyRight,

        HairpinLeft,
        HairpinRight,

        ChicaneLeft,
        ChicaneRight
    }

    public enum UnlockPath
    {
        PreviousScene,
        NextLevel,
        LevelSelection,
        Garage
    }

    public enum UnlockType
    {
        Item, RewardLevel, DailyReward
    }

    public enum VariableButton { None, Unlock, Ad, Daily }

    public enum Variant
    {
        A, B, C, D
    }

    public enum VirtualGoodType
    {
        Unknown, Car, Hood, Topper, Wheel
    }

}
