/*
 * In the Game scene, spawns a prefab from the car each time its direction of travel has turned
 * past a set angle. The spawned object starts with the car's velocity, a random rotation and a
 * random spin.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpawnItemsFromCar : MonoBehaviour
{
    [SerializeField] private Transform _spawnPosition;
    [SerializeField] private GameObject _spawnPrefab;
    [SerializeField] private float _intervalMin = 2f;
    [SerializeField] private float _intervalMax = 5f;
    [SerializeField] private float _spawnAngle = 20f;

    private Rigidbody _carRigidbody;
    private Vector3 _previousVelocity;

    private void Start()
    {
        _carRigidbody = GetComponent<Rigidbody>();
        // The car starts at rest, and no angle is measured from a zero velocity: its heading is
        // the first reference.
        _previousVelocity = transform.forward;
    }

    private void FixedUpdate()
    {
        if (SceneManager.GetActiveScene().name != "Game")
        {
            return;
        }

        // The reference moves only when an item spawns, so slow turns add up; with a 20 degree
        // angle, seven steps of 3 degrees reach 21 and spawn one item. Below 1 unit per second
        // nothing spawns.
        if (_carRigidbody.velocity.magnitude > 1f && Vector3.Angle(_carRigidbody.velocity, _previousVelocity) > _spawnAngle)
        {
            SpawnItem();
            _previousVelocity = _carRigidbody.velocity;
        }
    }

    private void SpawnItem()
    {
        GameObject spawn = Instantiate(_spawnPrefab, _spawnPosition.position, Random.rotationUniform);
        spawn.GetComponent<Rigidbody>().velocity = _carRigidbody.velocity;
        // The spawned prefab needs a Rigidbody; its spin has a random axis and a rate of at most
        // 10 radians per second.
        spawn.GetComponent<Rigidbody>().angularVelocity = Random.insideUnitSphere * 10f;
    }
}
