// Stand-in for GameSparksUnity (GameSparks SDK): holds the SDK's settings.
using UnityEngine;

public class GameSparksUnity : MonoBehaviour
{
    public GameSparksSettings settings;
}
