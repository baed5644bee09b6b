/*
 * Plain holder for a player's ID, display name and optional external IDs, which default to null.
 */
using GameSparks.Core;
using UnityEngine;

public class Player
{
    public Player(string id, string displayName, GSData externalIds=null)
    {
        ID = id;
        DisplayName = displayName;
        ExternalIds = externalIds;
    }

    public string ID;
    public string DisplayName;
    public GSData ExternalIds;
}
