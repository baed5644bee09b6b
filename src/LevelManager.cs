/*
 * Builds the playable track for the current level number and moves play on to the next level.
 * CurrentLevel encodes the mode: -1 to -4 are endless difficulties, 0 is the tutorial, -10 is a
 * challenge, and any other value is a career level. LoadLevel picks a blueprint, places a start
 * chunk at the origin, and chains each later chunk onto the previous chunk's endpoint using the
 * shared placement fields. GrowLevel reuses that placement to extend an endless track. Chunk
 * prefabs come from the resources manager's LevelChunks, so that dictionary must already be filled
 * for the active environment.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using static UnityEngine.Object;

public class LevelManager : Manager
{
    public int CurrentLevel = 1;
    /// <summary>
    /// Reassigned by the resources manager each time the Game scene loads, so a value set here may
    /// be replaced before chunks are chosen.
    /// </summary>
    public Enums.Environment CurrentEnvironment = Enums.Environment.Asia;
    public bool OfflineMode = false;

    /// <summary>
    /// Loaded once in the constructor from the "Obstacles/Coin" resource path; every obstacle that
    /// SpawnTrackChunks places is a copy of this prefab.
    /// </summary>
    private GameObject _obstaclePrefab;
    /// <summary>
    /// Holds every spawned start, track and finish chunk in placement order, so index 0 is the
    /// oldest chunk; GrowLevel destroys chunks from the front.
    /// </summary>
    private List<GameObject> _track = new List<GameObject>();
    private LevelBlueprint _level;
    /// <summary>
    /// Where the next chunk is instantiated; after each spawn it moves to that chunk's Endpoint so
    /// chunks join end to end.
    /// </summary>
    private Vector3 _placementPosition = Vector3.zero;
    private Quaternion _placementRotation = Quaternion.identity;
    private Enums.LevelType _levelType;

    /// <summary>
    /// The range test covers only -1 through -4, so values such as -5 or -9 fall through to Career,
    /// as do all positive levels.
    /// </summary>
    public Enums.GameMode GameMode
    {
        get
        {
            if (this.CurrentLevel <= -1 && this.CurrentLevel >= -4)
            {
                return Enums.GameMode.Endless;
            }
            else if (this.CurrentLevel == 0)
            {
                return Enums.GameMode.Tutorial;
            }
            else if (this.CurrentLevel == -10)
            {
                return Enums.GameMode.Challenge;
            }
            else
            {
                return Enums.GameMode.Career;
            }
        }
    }

    /// <summary>
    /// Only the endless values -1 to -4 map to distinct difficulties; every other value, including
    /// career and tutorial levels, reports Rookie.
    /// </summary>
    public Enums.Difficulty Difficulty
    {
        get
        {
            Enums.Difficulty result = Enums.Difficulty.Rookie;
            if (this.CurrentLevel == -1)
            {
                result = Enums.Difficulty.Rookie;
            }
            if (this.CurrentLevel == -2)
            {
                result = Enums.Difficulty.Amateur;
            }
            if (this.CurrentLevel == -3)
            {
                result = Enums.Difficulty.SemiPro;
            }
            if (this.CurrentLevel == -4)
            {
                result = Enums.Difficulty.Professional;
            }
            return result;
        }
    }

    public LevelManager()
    {
        _obstaclePrefab = Resources.Load<GameObject>("Obstacles/Coin");
    }

    /// <summary>
    /// Needs LevelChunks to hold "Start", plus "Finish" for levels 0 and up or -10, or the
    /// dictionary indexer throws. Career keys are zero-padded to three digits, so level 7 looks up
    /// "Level 007".
    /// </summary>
    public void LoadLevel()
    {
        if (GameMode == Enums.GameMode.Endless)
        {
            // Choose endless difficulty
            _level = ScriptableObject.CreateInstance<ProceduralLevel>().CreateProceduralLevel(Difficulty, 20);
        }
        else if (GameMode == Enums.GameMode.Tutorial)
        {
            // Load static tutorial level
            _level = Singleton<GameManager>.Instance.Resources.Levels["Tutorial"];
        }
        else if (GameMode == Enums.GameMode.Challenge)
        {
            // Load the current challenge level
            _level = new ChallengeLevel(Singleton<GameManager>.Instance.Challenge.CurrentChallenge.Level.ToArray(), Enums.LevelType.Challenge);
        }
        else
        {
            // Load a static career level
            _level = Singleton<GameManager>.Instance.Resources.Levels["Level " + CurrentLevel.ToString("D3")];
        }

        // Placement is reset to the origin and the previous track's chunks are forgotten before the
        // start chunk, so a reload does not continue from the end of the previous track.
        if (_level != null)
        {
            // Reset start position
            _placementPosition = Vector3.zero;
            // Resetting placement and clearing the list before spawning keeps a reload from
            // continuing at the end of the previous track.
            _placementRotation = Quaternion.identity;
            _track.Clear();

            // Spawn start
            GameObject start = Instantiate(Singleton<GameManager>.Instance.Resources.LevelChunks["Start"], _placementPosition, _placementRotation);

            // Move position to correct position
            _placementPosition = start.GetComponent<LevelChunkData>().Endpoint.position;
            // The start chunk's own LevelChunkData endpoint becomes the anchor for the first track
            // chunk.
            _placementRotation = start.GetComponent<LevelChunkData>().Endpoint.rotation;
            _track.Add(start);

            // Spawn track
            SpawnTrackChunks(_level.Track);

            // Generate finish line if a career or challenge level
            if (CurrentLevel >= 0 || CurrentLevel == -10)
            {
                // Spawn finish
                GameObject finish = Instantiate(Singleton<GameManager>.Instance.Resources.LevelChunks["Finish"], _placementPosition, _placementRotation);
                _track.Add(finish);
            }
        }
        else
        {
            Debug.LogError("Level " + CurrentLevel.ToString("D3") + " not found");
        }

        // GameAnalytics
        if (GameMode == Enums.GameMode.Career)
        {
            // Analytics events are sent after the load attempt, whether or not a blueprint was
            // found.
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "Career", "Level " + CurrentLevel.ToString("D3"));
        }
        if (GameMode == Enums.GameMode.Endless)
        {
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "Endless", Difficulty.ToString());
        }
    }

    /// <summary>
    /// For negative levels, destroys the amount oldest chunks and appends the regenerated
    /// procedural track at the current placement, which still sits at the end of the newest chunk.
    /// For example, with 10 chunks and amount 3, indices 0 to 2 are destroyed before spawning. The
    /// cast requires the loaded blueprint to be a ProceduralLevel.
    /// </summary>
    public void GrowLevel(int amount)
    {
        if (CurrentLevel < 0)
        {
            // Destroy first X
            GameObject[] chunks = _track.Take(amount).ToArray();
            // The chunks are copied to an array first, because removing from _track while lazily
            // enumerating Take over it would throw.
            foreach (GameObject go in chunks)
            {
                _track.Remove(go);
                Destroy(go);
            }

            // Create
            ((ProceduralLevel)_level).GenerateTrack(amount);

            // Spawn
            SpawnTrackChunks(_level.Track);
        }
    }

    /// <summary>
    /// Keys missing from LevelChunks are skipped without moving the placement, so the next valid
    /// chunk attaches where the skipped one would have gone.
    /// </summary>
    private void SpawnTrackChunks(string[] trackChunks)
    {
        foreach (string chunkKey in trackChunks)
        {
            if (Singleton<GameManager>.Instance.Resources.LevelChunks.ContainsKey(chunkKey))
            {
                // Instantiate
                GameObject chunk = Instantiate(Singleton<GameManager>.Instance.Resources.LevelChunks[chunkKey], _placementPosition, _placementRotation);

                // Move position to correct position
                _placementPosition = chunk.GetComponent<LevelChunkData>().Endpoint.position;
                _placementRotation = chunk.GetComponent<LevelChunkData>().Endpoint.rotation;
                _track.Add(chunk);

                // Spawn Obstacles if chunk contains an empty child called "Obstacles"
                Transform obstacleSpawner = chunk.transform.Find("Obstacles");
                // Find checks only direct children named "Obstacles"; a chunk without one never
                // gets a coin.
                if (obstacleSpawner != null)
                {
                    bool spawnObstacle = false;
                    
                    if (Singleton<GameManager>.Instance.Level.GameMode == Enums.GameMode.Endless)
                    {
                        // Random.Range with ints returns 0 to 99, so <= 40 accepts 41 of 100
                        // values (41% in endless mode) and <= 25 accepts 26 of 100 (26%
                        // otherwise).
                        if (UnityEngine.Random.Range(0, 100) <= 40)
                        {
                            spawnObstacle = true;
                        }
                    }
                    else
                    {
                        if (UnityEngine.Random.Range(0, 100) <= 25)
                        {
                            spawnObstacle = true;
                        }
                    }
                    
                    if (spawnObstacle)
                    {
                        // GetComponentsInChildren includes the spawner's own Transform, so it is
                        // filtered out. Sorting by fresh Guids shuffles the children, making
                        // FirstOrDefault a random marker, or null when there are none.
                        Transform obstaclePosition = obstacleSpawner.GetComponentsInChildren<Transform>().Where(x => x != obstacleSpawner).OrderBy(x => Guid.NewGuid()).FirstOrDefault();
                        if (obstaclePosition != null)
                        {
                            GameObject obstacle = Instantiate(_obstaclePrefab, obstaclePosition.position, Quaternion.identity);
                            // Height is forced to 0, so the coin sits at world height 0 regardless
                            // of the marker's height.
                            obstacle.transform.position = new Vector3(obstacle.transform.position.x, 0, obstacle.transform.position.z);
                        }
                    }
                }
            }
        }
    }

    public int[] GetTargetScores()
    {
        if (_level != null)
        {
            // Before any level has loaded, an empty array is returned rather than null, so callers
            // can iterate without checks.
            return _level.Targets;
        }
        
        return new int[] { };
    }

    /// <summary>
    /// Levels 13, 26 and 39 record CompletedDifficulty and return to level selection without
    /// advancing. Level 50 returns only when RewardCollected is at least 50; otherwise it falls
    /// through. Reward levels with RewardCollected below the level number go to the Unlock screen.
    /// Because that check comes after the tier checks, levels 13, 26 and 39 never reach it.
    /// Anything else increments CurrentLevel and opens Game.
    /// </summary>
    public void LoadNextLevel()
    {
        if (CurrentLevel == 13)
        {
            Singleton<GameManager>.Instance.Stats.SetPlayerPref("CompletedDifficulty", "Rookie");
            Singleton<GameManager>.Instance.UI.Transition("Level Selection");
        }
        else if (CurrentLevel == 26)
        {
            Singleton<GameManager>.Instance.Stats.SetPlayerPref("CompletedDifficulty", "Amateur");
            Singleton<GameManager>.Instance.UI.Transition("Level Selection");
        }
        else if (CurrentLevel == 39)
        {
            Singleton<GameManager>.Instance.Stats.SetPlayerPref("CompletedDifficulty", "SemiPro");
            Singleton<GameManager>.Instance.UI.Transition("Level Selection");
        }
        else if (CurrentLevel == 50 && Singleton<GameManager>.Instance.User.RewardCollected >= 50)
        {
            Singleton<GameManager>.Instance.UI.Transition("Level Selection");
        }
        else if (GameSettings.RewardLevels.Contains(CurrentLevel) && Singleton<GameManager>.Instance.User.RewardCollected < CurrentLevel)
        {
            // Access cutscene screen if they have access to the next level
            Singleton<GameManager>.Instance.UI.UnlockType = Enums.UnlockType.RewardLevel;
            Singleton<GameManager>.Instance.UI.UnlockPath = Enums.UnlockPath.NextLevel;
            Singleton<GameManager>.Instance.UI.Transition("Unlock");
        }
        else
        {
            CurrentLevel += 1;
            Singleton<GameManager>.Instance.UI.Transition("Game");
        }
    }
}
