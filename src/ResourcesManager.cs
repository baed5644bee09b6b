/*
 * Loads assets from the Resources folders into name-keyed dictionaries that other managers read,
 * such as the level manager's Levels and LevelChunks. The constructor loads the scene-independent
 * sets once and then calls OnSceneLoaded. OnSceneLoaded swaps the scene-dependent sets (Prefabs,
 * Thumbnails, LevelChunks) for the active scene and nulls the ones that scene does not use. In the
 * Game scene it also picks the level manager's environment before choosing chunks, so CurrentLevel
 * must be set before that scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Linq;
using System;

public class ResourcesManager : Manager, ISceneLoaded
{
    // Items for the garage
    public Dictionary<string, GameObject> Prefabs;
    /// <summary>
    /// In the Game scene this points at one of the per-environment caches. It is null in the
    /// Garage, Intro and other scenes, and left unchanged in Challenge.
    /// </summary>
    public Dictionary<string, GameObject> LevelChunks;
    public Dictionary<string, LevelChunkData> LevelChunkDatas;
    public Dictionary<string, Sprite> Thumbnails;
    public Dictionary<string, LevelBlueprint> Levels;
    public List<string> AvailableItems;
    public List<Sprite> Avatars;

    // Environment specific assets
    public Dictionary<string, GameObject> AsiaChunks;
    public Dictionary<string, GameObject> CityChunks;
    public Dictionary<string, GameObject> DesertChunks;

    public ResourcesManager()
    {
        // Levels
        Levels = Resources.LoadAll<LevelBlueprint>("Levels").ToDictionary(x => x.name, x => x);

        // Unlocks
        AvailableItems = Resources.LoadAll<Sprite>("UI/Items").Select(x => x.name).ToList();
        Avatars = Resources.LoadAll<Sprite>("UI/Avatars").ToList();

        // Level chunk scripts
        LevelChunkDatas = Resources.LoadAll<GameObject>("Empty").ToDictionary(x => x.name, x => x.GetComponent<LevelChunkData>());

        // Populates the scene-dependent sets for the scene active at construction. In the Game
        // scene this reads the GameManager singleton's level manager, so that manager must be
        // reachable by then.
        OnSceneLoaded();
    }

    public void OnSceneLoaded()
    {
        switch (SceneManager.GetActiveScene().name)
        {
            case "Garage":
                // Garage merges every part folder into one dictionary, so a name repeated across
                // folders makes Add throw.
                Prefabs = new Dictionary<string, GameObject>();
                Resources.LoadAll<GameObject>("Wheels").ToList().ForEach(x => { Prefabs.Add(x.name, x); });
                Resources.LoadAll<GameObject>("Cars").ToList().ForEach(x => { Prefabs.Add(x.name, x); });
                Resources.LoadAll<GameObject>("Toppers").ToList().ForEach(x => { Prefabs.Add(x.name, x); });
                Resources.LoadAll<GameObject>("Hoods").ToList().ForEach(x => { Prefabs.Add(x.name, x); });
                Resources.LoadAll<GameObject>("Effects").ToList().ForEach(x => { Prefabs.Add(x.name, x); });
                Thumbnails = Resources.LoadAll<Sprite>("UI/Items").ToDictionary(x => x.name, x => x);
                LevelChunks = null;
                break;
            case "Game":
                // Endless mode rotates the environment on each Game load: City to Desert, Desert
                // to Asia, and anything else to City.
                if (Singleton<GameManager>.Instance.Level.GameMode == Enums.GameMode.Endless)
                {
                    if (Singleton<GameManager>.Instance.Level.CurrentEnvironment == Enums.Environment.City)
                    {
                        Singleton<GameManager>.Instance.Level.CurrentEnvironment = Enums.Environment.Desert;
                    }
                    else if (Singleton<GameManager>.Instance.Level.CurrentEnvironment == Enums.Environment.Desert)
                    {
                        Singleton<GameManager>.Instance.Level.CurrentEnvironment = Enums.Environment.Asia;
                    }
                    else
                    {
                        Singleton<GameManager>.Instance.Level.CurrentEnvironment = Enums.Environment.City;
                    }
                }
                else if (Singleton<GameManager>.Instance.Level.GameMode == Enums.GameMode.Tutorial)
                {
                    Singleton<GameManager>.Instance.Level.CurrentEnvironment = Enums.Environment.City;
                }
                else if (Singleton<GameManager>.Instance.Level.GameMode == Enums.GameMode.Challenge)
                {
                    // Current environment manual set from challenge class
                }
                else if ((Singleton<GameManager>.Instance.Level.CurrentLevel + 1) % 3 == 0)
                {
                    Singleton<GameManager>.Instance.Level.CurrentEnvironment = Enums.Environment.Desert;
                }
                else if (Singleton<GameManager>.Instance.Level.CurrentLevel % 3 == 0)
                {
                    Singleton<GameManager>.Instance.Level.CurrentEnvironment = Enums.Environment.Asia;
                }
                else
                {
                    Singleton<GameManager>.Instance.Level.CurrentEnvironment = Enums.Environment.City;
                }

                // Cleared first so LevelChunks stays null if the environment matches none of the
                // three checks below.
                LevelChunks = null;
                if (Singleton<GameManager>.Instance.Level.CurrentEnvironment == Enums.Environment.City)
                {
                    if (CityChunks == null)
                    {
                        CityChunks = Resources.LoadAll<GameObject>("City").ToDictionary(k => k.name, v => v);
                    }
                    LevelChunks = CityChunks;
                }
                if (Singleton<GameManager>.Instance.Level.CurrentEnvironment == Enums.Environment.Desert)
                {
                    if (DesertChunks == null)
                    {
                        DesertChunks = Resources.LoadAll<GameObject>("Desert").ToDictionary(k => k.name, v => v);
                    }
                    LevelChunks = DesertChunks;
                }
                if (Singleton<GameManager>.Instance.Level.CurrentEnvironment == Enums.Environment.Asia)
                {
                    if (AsiaChunks == null)
                    {
                        AsiaChunks = Resources.LoadAll<GameObject>("Asia").ToDictionary(k => k.name, v => v);
                    }
                    LevelChunks = AsiaChunks;
                }

                // Game loads only the equipped car parts plus all effects; an effect sharing a
                // name with a part makes Add throw.
                Prefabs = LoadCurrentCarPrefabs();
                Resources.LoadAll<GameObject>("Effects").ToList().ForEach(x => { Prefabs.Add(x.name, x); });
                Thumbnails = null;
                break;
            // Challenge leaves LevelChunks as it was, so chunks from the previous scene stay
            // available.
            case "Challenge":
                Prefabs = null;
                Thumbnails = null;
                break;
            case "Intro":
                Prefabs = null;
                Thumbnails = null;
                LevelChunks = null;
                break;
            default:
                Prefabs = LoadCurrentCarPrefabs();
                Thumbnails = null;
                LevelChunks = null;
                break;
        }
    }

    /// <summary>
    /// A saved "Car" pref is JSON-overwritten onto a fresh CarBlueprint; otherwise the default
    /// blueprint asset is used. Each non-null part name becomes a key loaded from its folder. A
    /// missing asset is stored as a null value, and two parts with the same name make Add throw.
    /// </summary>
    public Dictionary<string, GameObject> LoadCurrentCarPrefabs()
    {
        CarBlueprint currentCar;
        if (PlayerPrefs.HasKey("Car"))
        {
            currentCar = ScriptableObject.CreateInstance<CarBlueprint>();
            JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString("Car"), currentCar);
        } else {
            currentCar = Resources.Load<CarBlueprint>("Blueprints/DefaultCar");
        }

        Dictionary<string, GameObject> currentModels = new Dictionary<string, GameObject>();
        if (currentCar.Car != null)
        {
            currentModels.Add(currentCar.Car, Resources.Load<GameObject>("Cars/" + currentCar.Car));
        }
        if (currentCar.Hood != null)
        {
            currentModels.Add(currentCar.Hood, Resources.Load<GameObject>("Hoods/" + currentCar.Hood));
        }
        if (currentCar.Topper != null)
        {
            currentModels.Add(currentCar.Topper, Resources.Load<GameObject>("Toppers/" + currentCar.Topper));
        }
        if (currentCar.Wheel != null)
        {
            currentModels.Add(currentCar.Wheel, Resources.Load<GameObject>("Wheels/" + currentCar.Wheel));
        }
        return currentModels;
    }
}
