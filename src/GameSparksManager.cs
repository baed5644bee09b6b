/*
 * On Awake, attaches a GameSparksUnity component to this object, configured with the
 * GameSparksSettings asset loaded from Resources.
 */
using UnityEngine;

public class GameSparksManager : Singleton<GameSparksManager>
{
    private void Awake()
    {
        GameSparksSettings settings = Resources.Load<GameSparksSettings>("GameSparksSettings");
        GameSparksUnity gameSparksUnity = gameObject.AddComponent<GameSparksUnity>();
        gameSparksUnity.settings = settings;
    }
}
