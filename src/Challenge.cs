/*
 * Holds one challenge between players, built either from server data or as a new local challenge.
 * The server constructor reads the level list, difficulty and environment from the GSData payload
 * and turns the two strings into enum values, falling back to Rookie and City for any unrecognized
 * text.
 */
using GameSparks.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Challenge
{
    public Challenge(string id, DateTime? endDate, string state, Player challenger, Player challengee, Player winner, string nextPlayer, int score, GSData data)
    {
        ID = id;
        EndDate = endDate;
        State = state;
        Level = data.GetStringList("Level");
        Difficulty = StringToDifficulty(data.GetString("Difficulty"));
        Environment = StringToEnvironment(data.GetString("Environment"));
        Score = score;
        NextPlayer = nextPlayer;
        Challenger = challenger;
        Challengee = challengee;
        Winner = winner;
    }

    /// <summary>
    /// A locally made challenge starts in the "NEW" state with no ID, players or level entries.
    /// </summary>
    public Challenge(Enums.Difficulty difficulty, Enums.Environment environment)
    {
        State = "NEW";
        Difficulty = difficulty;
        Environment = environment;
    }

    public string ID;
    /// <summary>
    /// Starts empty; the server constructor replaces it with the payload's "Level" list.
    /// </summary>
    public List<string> Level = new List<string>();
    public DateTime? EndDate;
    public string State;
    public Enums.Difficulty Difficulty;
    public Enums.Environment Environment;
    public string NextPlayer;
    public Player Challenger;
    public Player Challengee;
    public int Score;
    public Player Winner;

    private Enums.Difficulty StringToDifficulty(string difficultyString)
    {
        // Any string other than the three listed names, null included, yields Rookie.
        Enums.Difficulty difficulty = Enums.Difficulty.Rookie;
        if (difficultyString == "Amateur") difficulty = Enums.Difficulty.Amateur;
        if (difficultyString == "SemiPro") difficulty = Enums.Difficulty.SemiPro;
        if (difficultyString == "Professional") difficulty = Enums.Difficulty.Professional;
        
        return difficulty;
    }

    private Enums.Environment StringToEnvironment(string environmentString)
    {
        // Unmatched names, null included, leave City.
        Enums.Environment environment = Enums.Environment.City;
        if (environmentString == "Desert") environment = Enums.Environment.Desert;
        if (environmentString == "Asia") environment = Enums.Environment.Asia;
        if (environmentString == "Industrial") environment = Enums.Environment.Industrial;

        return environment;
    }
}
