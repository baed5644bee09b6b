/*
 * Animates a car built from a CarPrefab outside the driving game. On every physics step it spins
 * the four wheels in alternating directions. In scenes other than Game, it also turns the
 * Rigidbody kinematic and bobs it vertically, shifting the wheel transforms opposite to the bob.
 * Awake must run first, because it caches the wheel transforms and doubles the spin rate in the
 * Game scene; the Share and Thumbnail scenes skip all animation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CarAnimation : MonoBehaviour
{
    private CarPrefab _carPrefab;

    private Vector3 _chassisPosition;

    private Transform[] _carElements;

    /// <summary>
    /// Wheel start positions captured in Awake.
    /// </summary>
    private Vector3[] _carElementsPosition;

    private Rigidbody _carRigidbody;

    /// <summary>
    /// Spin rate in degrees per second; its sign is rewritten on every physics step.
    /// </summary>
    private int _rotationSpeed = 500;

    private float _wobbleDistance = 0.01f;

    private float _wobbleSpeed = 0.06f;

    private void Awake()
    {
        _carPrefab = GetComponent<CarPrefab>();
        _chassisPosition = _carPrefab.Chassis.localPosition;
        _carElements = new Transform[]
        {
            _carPrefab.Wheels[0],
            _carPrefab.Wheels[1],
            _carPrefab.Wheels[2],
            _carPrefab.Wheels[3]
        };
        _carElementsPosition = new Vector3[]
        {
            _carPrefab.Wheels[0].localPosition,
            _carPrefab.Wheels[1].localPosition,
            _carPrefab.Wheels[2].localPosition,
            _carPrefab.Wheels[3].localPosition
        };
        _carRigidbody = GetComponent<Rigidbody>();
        if (SceneManager.GetActiveScene().name == "Game")
        {
            _rotationSpeed = 1000;
        }
    }

    private void FixedUpdate()
    {
        if (SceneManager.GetActiveScene().name == "Share" || SceneManager.GetActiveScene().name == "Thumbnail")
        {
            return;
        }
        // Forcing the sign negative first makes the per-wheel flip below start from the same state
        // each step, so wheels 0 and 2 get +speed and wheels 1 and 3 get -speed, for example ±1000
        // in Game.
        _rotationSpeed = -Mathf.Abs(_rotationSpeed);
        int i = 0;
        while (i < _carPrefab.Wheels.Length)
        {
            _rotationSpeed = -_rotationSpeed;
            _carPrefab.Wheels[i].Rotate(Vector3.right, Time.deltaTime * _rotationSpeed);
            i++;
        }
        if (SceneManager.GetActiveScene().name != "Game")
        {
            // PingPong runs 0 to 0.01 and back, and the half-distance shift centres it, so
            // bobHeight stays within -0.005 to +0.005.
            float bobHeight = Mathf.PingPong(Time.time * _wobbleSpeed, _wobbleDistance) - _wobbleDistance * 0.5f;
            // These settings are reapplied on every step, so the body is always kinematic and
            // gravity-free here whatever it was set to before.
            _carRigidbody.constraints = RigidbodyConstraints.None;
            _carRigidbody.freezeRotation = true;
            _carRigidbody.useGravity = false;
            _carRigidbody.isKinematic = true;
            _carRigidbody.MovePosition(new Vector3(_carRigidbody.position.x, _carRigidbody.position.y + bobHeight, _carRigidbody.position.z));
            Vector3 bobOffset = new Vector3(0f, bobHeight, 0f);
            int j = 0;
            while (j < _carElements.Length)
            {
                // Each step subtracts the current bobHeight from the wheels' local positions,
                // moving them against the body's bob.
                _carElements[j].localPosition -= bobOffset;
                j++;
            }
        }
    }
}
