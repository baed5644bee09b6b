/*
 * Spins the coin 10 degrees per physics step. The first entry of a "Car"-tagged collider marks it
 * picked up and adds one coin. It also adds 10 daily challenge progress when the challenge is
 * "PickupCoins". The coin then spins at 30 degrees and rises 0.5 units per step until it is
 * destroyed one second later.
 */
using UnityEngine;

public class ObstacleCoin : MonoBehaviour
{
    [SerializeField]
    private Transform _coin;

    private bool _pickedUp;

    private void FixedUpdate()
    {
        //rotate
        if (!_pickedUp)
        {
            _coin.Rotate(Vector3.up, 10.0f);
        }
        else
        {
            _coin.Rotate(Vector3.up, 30.0f);
            _coin.Translate(Vector3.up*0.5f);
        }

        
    }

    private void OnTriggerEnter(Collider other)
    {
        //car picks up
        if (other.tag == "Car" && _pickedUp == false)
        {
            // Set first so that further trigger entries during the one-second exit cannot add more
            // coins.
            _pickedUp = true;

            // +1 coin
            Singleton<GameManager>.Instance.User.AddCoins(1);

            // daily challenge
            if (Singleton<GameManager>.Instance.User.DailyChallenge == "PickupCoins")
            {
                Singleton<GameManager>.Instance.User.AddDailyChallengeProgress(10);
            }

            // destroy
            Invoke("Destroy",1.0f);

        }

    }

    /// <summary>
    /// Invoke needs a parameterless method by name, so this wrapper destroys the whole GameObject.
    /// </summary>
    private void Destroy()
    {
        Destroy(gameObject);
    }
}
