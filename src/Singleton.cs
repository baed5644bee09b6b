using UnityEngine;

/// <summary>
/// MonoBehaviour base with one live instance. Instance finds it in the world, or else creates a
/// GameObject holding one that is kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // Also found while its own Awake runs, so the managers built there can reach it.
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }

            if (_instance == null)
            {
                GameObject singleton = new GameObject(typeof(T).Name);
                _instance = singleton.AddComponent<T>();
                DontDestroyOnLoad(singleton);
            }

            return _instance;
        }
    }

    /// <summary>
    /// Called through Instance, which makes sure the instance exists; there is nothing more to do.
    /// </summary>
    public void Instantiate()
    {
    }
}
