// Stand-in for GameSparksSettings (GameSparks SDK): the SDK's settings asset; nothing here reads any.
using UnityEngine;

public class GameSparksSettings : ScriptableObject
{
}
