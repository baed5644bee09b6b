/*
 * A level blueprint whose track and type are set directly from the constructor arguments.
 */
using UnityEngine;

public class ChallengeLevel : LevelBlueprint
{
    public ChallengeLevel(string[] track, Enums.LevelType type)
    {
        _track = track;
        _type = type;
    }
}
