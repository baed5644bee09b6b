/*
 * When a "Car"-tagged collider enters during the "PassUFO" challenge, adds 10 progress once;
 * _passed blocks repeat counts.
 */
using UnityEngine;

public class ObstacleUFO : MonoBehaviour
{
    private bool _passed;

    private void OnTriggerEnter(Collider other)
    {
        if(Singleton<GameManager>.Instance.User.DailyChallenge == "PassUFO" && _passed == false)
        {
            if (other.tag == "Car")
            {
                _passed = true;

                // daily challenge
                Singleton<GameManager>.Instance.User.AddDailyChallengeProgress(10);
            }
        }

    }
}
