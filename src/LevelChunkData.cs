/*
 * Metadata for one level chunk: environment, turn direction, running directions it may not be
 * placed in, difficulty and endpoint.
 */
using Enums;
using System;
using UnityEngine;

public class LevelChunkData : MonoBehaviour
{
    public Enums.Environment Environment;
    public Direction Direction;
    public Direction[] ExcludedDirections;
    [Range(0, 10)]
    public int Difficulty;
    public Transform Endpoint;
    public GameObject[] Variations { get { return _variations; } }

    [SerializeField] private GameObject[] _variations;

    /// <summary>
    /// Hides every variation, then shows one picked uniformly; the integer Random.Range excludes
    /// its upper bound, so the index runs 0 to Length-1. Nothing changes without variations.
    /// </summary>
    private void Awake()
    {
        if (_variations != null && _variations.Length > 0)
        {
            foreach (GameObject variation in _variations)
            {
                variation.SetActive(false);
            }

            _variations[UnityEngine.Random.Range(0, _variations.Length)].SetActive(true);
        }
    }
}
