/*
 * One serializable leaderboard row; IsMe starts false and FacebookID stays unset until assigned
 * after construction.
 */
using UnityEngine;

[System.Serializable]
public class LeaderboardEntry
{
    public LeaderboardEntry(string name, int rank, int score)
    {
        Name = name;
        Rank = rank;
        Score = score;
        IsMe = false;
    }

    public string Name;
    public int Rank;
    public int Score;
    public bool IsMe;
    public string FacebookID;
}
