/*
 * Holds the current run's score and corner counts, and wraps PlayerPrefs so that every change is
 * written to disk at once. SaveLevelStats sends results either to local demo leaderboards, kept as
 * JSON in the "Leaderboards" pref, or to the user manager for career and endless modes. In demo
 * builds the score is stored before the leaderboard is read, so the ranked list includes the
 * current score.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class StatsManager : Manager, IUpdate
{
    /// <summary>
    /// These run counters are read by SaveLevelStats and zeroed by ResetScore.
    /// </summary>
    public int Score = 0;
    public int Corners = 0;
    public int PerfectCorners = 0;

    public StatsManager()
    {
    }

    public void ResetScore()
    {
        Score = 0;
        Corners = 0;
        PerfectCorners = 0;
    }

    public void SetPlayerPref(string key, bool value)
    {
        // Bools are stored as int 1 or 0 and read back by GetPlayerPrefBool.
        PlayerPrefs.SetInt(key, (value == true) ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void SetPlayerPref(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public void SetPlayerPref(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public bool GetPlayerPrefBool(string key)
    {
        // A missing key reads as 0 and therefore false; any stored value other than 1 is also
        // false.
        return PlayerPrefs.GetInt(key) == 1;
    }

    public string GetPlayerPrefString(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }

    public int GetPlayerPrefInt(string key)
    {
        // A missing key returns 0, which looks the same as a stored 0; use HasPlayerPref to tell
        // them apart.
        return PlayerPrefs.GetInt(key);
    }

    public bool HasPlayerPref(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public void ClearPlayerPref(string key)
    {
        PlayerPrefs.DeleteKey(key);
        PlayerPrefs.Save();
    }

    public void ClearAllPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The callback is forwarded only on the demo and endless paths. Corner stats are saved in
    /// every non-demo mode, but career score and completion are saved only when the run did not
    /// crash.
    /// </summary>
    public void SaveLevelStats(bool crash, System.Action<List<LeaderboardEntry>, LeaderboardEntry> callBack = null)
    {
        if (GameSettings.BuildType == Enums.BuildType.Demo)
        {
            SaveDemoLevelStats();
            GetDemoLeaderboard(callBack);
        }
        else
        {
            // Save corner stats
            Singleton<GameManager>.Instance.User.SaveCornerStats(Corners, PerfectCorners);

            // Save level stats
            if (Singleton<GameManager>.Instance.Level.GameMode == Enums.GameMode.Career && !crash)
            {
                Singleton<GameManager>.Instance.User.SaveCareerScore(Score, Singleton<GameManager>.Instance.Level.CurrentLevel);
                Singleton<GameManager>.Instance.User.SetLevelCompleted(Singleton<GameManager>.Instance.Level.CurrentLevel);
            }

            // Save endless mode stats
            if (Singleton<GameManager>.Instance.Level.GameMode == Enums.GameMode.Endless)
            {
                Singleton<GameManager>.Instance.User.SaveEndlessScore(Score, Singleton<GameManager>.Instance.Level.Difficulty.ToString(), callBack);
            }
        }
    }

    private void SaveDemoLevelStats()
    {
        GameSparks.Core.GSRequestData data = new GameSparks.Core.GSRequestData();
        List<int> scores = new List<int>();
        string shortCode = "Endless." + Singleton<GameManager>.Instance.Level.Difficulty.ToString();
        // If the stored JSON fails to parse, the error is logged and empty data is used, so the
        // write below replaces the stored JSON with one holding only this difficulty's list.
        if (PlayerPrefs.HasKey("Leaderboards"))
        {
            try
            {
                var dataDict = (IDictionary<string, object>)GameSparks.Core.GSJson.From(PlayerPrefs.GetString("Leaderboards"));
                data = new GameSparks.Core.GSRequestData(dataDict);
            }
            catch (Exception e)
            {
                Debug.Log("Error getting leaderboard: " + e.Message);
            }
        }

        // The key is "Endless.<Difficulty>"; because non-endless levels report Rookie, they share
        // the Rookie list.
        scores = data.GetIntList(shortCode);
        if (scores == null)
        {
            scores = new List<int>();
        }
        scores.Add(Score);
        data.AddNumberList(shortCode, scores);
        PlayerPrefs.SetString("Leaderboards", data.JSON);
        PlayerPrefs.Save();
    }

    private void GetDemoLeaderboard(System.Action<List<LeaderboardEntry>, LeaderboardEntry> callBack)
    {
        GameSparks.Core.GSRequestData data = new GameSparks.Core.GSRequestData();
        List<int> scores = new List<int>();
        string shortCode = "Endless." + Singleton<GameManager>.Instance.Level.Difficulty.ToString();
        if (PlayerPrefs.HasKey("Leaderboards"))
        {
            try
            {
                var dataDict = (IDictionary<string, object>)GameSparks.Core.GSJson.From(PlayerPrefs.GetString("Leaderboards"));
                data = new GameSparks.Core.GSRequestData(dataDict);
            }
            catch (Exception e)
            {
                Debug.Log("Error getting leaderboard: " + e.Message);
            }
        }

        scores = data.GetIntList(shortCode);
        if (scores == null)
        {
            scores = new List<int>();
        }

        scores = scores.OrderByDescending(x => x).ToList();

        // The top score becomes rank 1, or 0 when the list is empty; it is flagged as the player's
        // if it equals the current score.
        LeaderboardEntry firstEntry = new LeaderboardEntry("Player", 1, scores.FirstOrDefault());
        if (firstEntry.Score == Score)
        {
            firstEntry.IsMe = true;
        }

        List<LeaderboardEntry> entries = new List<LeaderboardEntry>();
        // Shows up to 7 scores starting 3 above the first occurrence of Score. For example, with
        // [90,80,70,60,50,40,30,20] and Score 50 at index 4, it skips 1 and shows 80 down to 20.
        List<int> shownScores = scores.Skip(Mathf.Max(0, scores.IndexOf(Score) - 3)).Take(7).ToList();
        foreach (int score in shownScores)
        {
            // IndexOf finds the first occurrence, so equal scores share one rank, and every entry
            // equal to Score is flagged as the player's.
            LeaderboardEntry entry = new LeaderboardEntry("Player", scores.IndexOf(score) + 1, score);
            if (score == Score)
            {
                entry.IsMe = true;
            }
            entries.Add(entry);
        }

        if (callBack != null)
        {
            callBack(entries, firstEntry);
        }
    }

    public void OnUpdate()
    {
        // Releasing the Delete key wipes every pref in any build type.
        if(Input.GetKeyUp(KeyCode.Delete))
        {
            ClearAllPlayerPrefs();
            Debug.Log("PlayerPrefs Deleted");
        }
    }
}
