using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Score popup that destroys itself 1.5 seconds after Start. Time.time is scaled time, so slowed
/// time keeps it on screen longer.
/// </summary>
public class UIScoreFlame : MonoBehaviour
{
    public Text Score;

    public Text Message;

    public Text Multiplier;

    private float _startTime;

    private void Start()
    {
        _startTime = Time.time;
    }

    private void Update()
    {
        if (Time.time >= _startTime + 1.5f)
        {
            Destroy(gameObject);
        }
    }
}
