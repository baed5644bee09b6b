/*
 * Builds a track of chunk names whose mix follows per-difficulty weights. For each chunk, every
 * allowed type is rated by its target share minus its share so far, and types are tried from the
 * highest rating with ties shuffled. Turning types are matched to a Left or Right variant that
 * exists in the chunk data and is not excluded for the current running direction. Occurrence
 * counts and the running direction carry over from one chunk to the next, so the track stays
 * balanced and avoids turns the chunk data rules out.
 */
using Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ProceduralLevel : LevelBlueprint
{
    /// <summary>
    /// Read once when the object is constructed, so GameManager's resources must be loaded by then.
    /// </summary>
    private Dictionary<string, LevelChunkData> _levelChunkDatas = GameManager.Instance.Resources.LevelChunkDatas;
    private Dictionary<string, int> _possibleChunks = new Dictionary<string, int> { { "Straight", 1 } };
    private Dictionary<string, int> _chunkOccurance = new Dictionary<string, int>();
    private Direction _direction;
    private Direction[] _directions = new Direction[2] { Direction.Left, Direction.Right };

    /// <summary>
    /// Sum of all occurrence counts; read only for a type already counted, so it is never zero
    /// there.
    /// </summary>
    private int _chunksTotal
    {
        get
        {
            int total = 0;
            foreach (KeyValuePair<string, int> chunk in _chunkOccurance)
            {
                total += chunk.Value;
            }

            return total;
        }
    }

    public ProceduralLevel CreateProceduralLevel(Difficulty difficulty, int length)
    {
        // Difficulties not listed below leave the dictionary empty, so every chunk falls back to
        // "Straight".
        _possibleChunks = new Dictionary<string, int>();

        if (difficulty == Difficulty.Rookie)
        {
            _possibleChunks.Add("Straight", 4);
            _possibleChunks.Add("Corner-Easy", 2);
            _possibleChunks.Add("Corner", 2);
        }
        if (difficulty == Difficulty.Amateur)
        {
            _possibleChunks.Add("Straight", 2);
            _possibleChunks.Add("Corner", 4);
            _possibleChunks.Add("Chicane", 2);
            _possibleChunks.Add("Hairpin", 2);
        }
        if (difficulty == Difficulty.SemiPro)
        {
            _possibleChunks.Add("Straight", 2);
            _possibleChunks.Add("Corner", 2);
            _possibleChunks.Add("Chicane", 1);
            _possibleChunks.Add("Hairpin", 2);
            _possibleChunks.Add("Hairpin-Short", 2);
            _possibleChunks.Add("Straight-Obstacle", 1);
        }
        if (difficulty == Difficulty.Professional)
        {
            _possibleChunks.Add("Corner", 2);
            _possibleChunks.Add("Hairpin", 2);
            _possibleChunks.Add("Hairpin-Short", 2);
            _possibleChunks.Add("Hairpin-Double", 1);
            _possibleChunks.Add("Straight-Obstacle", 2);
        }

        _type = LevelType.Procedural;
        GenerateTrack(length);
        return this;
    }

    /// <summary>
    /// Replaces the whole track, but occurrence counts and direction persist, so a second call
    /// continues the balance.
    /// </summary>
    public void GenerateTrack(int amount)
    {
        string[] tracks = new string[amount];
        for (int i = 0; i < amount; i++)
        {
            tracks[i] = GenerateTrackChunk();
        }
        _track = tracks;
    }

    private string GenerateTrackChunk()
    {
        Dictionary<string, float> ratings = new Dictionary<string, float>();

        int totalWeight = 0;
        foreach (KeyValuePair<string, int> possible in _possibleChunks)
        {
            totalWeight += possible.Value;
        }

        foreach (KeyValuePair<string, int> possible in _possibleChunks)
        {
            // Example for Rookie (weights 4, 2, 2): Straight aims at 50% and each corner type at
            // 25%. At first nothing is counted, so Straight rates 50 and wins; next Straight holds
            // 100% and rates -50, leaving the two corner types tied at 25.
            float targetShare = (float)possible.Value / totalWeight * 100f;

            float occurance = 0f;
            if (_chunkOccurance.ContainsKey(possible.Key))
            {
                occurance = (float)_chunkOccurance[possible.Key] / _chunksTotal * 100f;
            }

            float rating = targetShare - occurance;

            ratings.Add(possible.Key, rating);
        }

        string chunk = null;
        // Guid.NewGuid gives each entry a random sort key, shuffling only among equal ratings.
        foreach (KeyValuePair<string, float> r in ratings.OrderByDescending(x => x.Value).ThenBy(r => Guid.NewGuid()))
        {
            // Straight types have no Left or Right variant and are taken without checking the
            // chunk data.
            if (r.Key == "Straight" || r.Key == "Straight-Obstacle")
            {
                chunk = r.Key;
                break;
            }

            // Both turn directions are tried in random order; if neither variant exists or both
            // are excluded, the next-rated type is tried.
            foreach (Direction d in _directions.OrderBy(x => Guid.NewGuid()))
            {
                string variant = r.Key + "-" + d.ToString();
                if (_levelChunkDatas.ContainsKey(variant))
                {
                    if (!_levelChunkDatas[variant].ExcludedDirections.Contains(_direction))
                    {
                        chunk = variant;
                        break;
                    }
                }
            }

            if (chunk != null) break;
        }
        if (chunk == null)
        {
            Debug.LogError("No match found > this should never happen");
            chunk = "Straight";
        }

        // Counts are kept under the name without direction, so Left and Right variants share one
        // slot in the mix.
        if (_chunkOccurance.ContainsKey(StripDirection(chunk)))
        {
            _chunkOccurance[StripDirection(chunk)]++;
        }
        else
        {
            _chunkOccurance.Add(StripDirection(chunk), 1);
        }

        // The chosen name, "Straight" included, must be a key of the chunk data for its direction
        // to be read.
        UpdateDirection(_levelChunkDatas[chunk].Direction);

        return chunk;
    }

    /// <summary>
    /// Tracks net turning: Forward chunks change nothing, a turn from Forward sets that direction,
    /// an opposite turn returns to Forward, and another turn the same way keeps it; e.g. Right then
    /// Left ends at Forward.
    /// </summary>
    private void UpdateDirection(Direction direction)
    {
        if (direction == Direction.Forward) return;

        if (_direction == Direction.Forward)
        {
            _direction = direction;
            return;
        }

        if (_direction == Direction.Left && direction == Direction.Right)
        {
            _direction = Direction.Forward;
        }
        if (_direction == Direction.Right && direction == Direction.Left)
        {
            _direction = Direction.Forward;
        }
    }

    /// <summary>
    /// E.g. "Hairpin-Double-Right" becomes "Hairpin-Double".
    /// </summary>
    private string StripDirection(string chunkstring)
    {
        return chunkstring.Replace("-Left", string.Empty).Replace("-Right", string.Empty);
    }
}
