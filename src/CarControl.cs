/*
 * Drives the player car on each physics step with a constant forward force, a capped speed and
 * steering from screen-half touches or Rewired Left/Right buttons, while a chase camera follows
 * and pulls in when a wall is close behind. Update gathers input into _wheelDirection and
 * FixedUpdate consumes it, so Update's reset to zero each frame is what lets FixedUpdate apply
 * automatic counter-steer when nothing is held. While Driving, every physics pose is recorded;
 * RewindToCheckPoint replays that list backward, then eases to the last checkpoint before StartCar
 * resumes. StopCar freezes the body, aims the crash camera toward the nearest wall diagonal and
 * sends frame-rate analytics.
 */
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using Rewired;
using UnityEngine;

public class CarControl : MonoBehaviour
{
    /// <summary>
    /// Top speed in units per second, which also scales the forward force.
    /// </summary>
    private float _speed = 27f;

    /// <summary>
    /// Steering angle per physics step, in degrees, applied while input is held.
    /// </summary>
    private float _rotationSpeed = 5f;

    /// <summary>
    /// Target yaw step written by Update from input, or by FixedUpdate's counter-steer when input
    /// is zero.
    /// </summary>
    private float _wheelDirection;

    /// <summary>
    /// Smoothed yaw step actually applied; cleared on stop and at driver-assist start and end.
    /// </summary>
    private float _rotationValue;

    private float _cameraRotationValue;

    /// <summary>
    /// Yaw the camera gimbal turns to after a crash, set in StopCar.
    /// </summary>
    private float _crashCamRotation;

    private bool _cameraFollowing = true;

    private Transform _cameraPivot;

    private Transform _cameraGimbal;

    private Rigidbody _rigidbody;

    private Transform _lightPivot;

    /// <summary>
    /// Poses saved on each physics step while Driving; cleared at each checkpoint and consumed from
    /// the end while rewinding.
    /// </summary>
    private List<RecordFrame> _recording = new List<RecordFrame>();

    private float _startTime;

    private int _frameCount;

    /// <summary>
    /// Consecutive frames below 10 fps; more than 10 in a row sets _criticalFrameDrop until the
    /// next StartCar.
    /// </summary>
    private int _criticalFrameCount;

    private bool _criticalFrameDrop;

    private CarPrefab _carPrefab;

    private GameObject _skidMarkLeft;

    private GameObject _skidMarkRight;

    /// <summary>
    /// Direction trigger being blended toward under driver assist; null when no blend is active.
    /// </summary>
    private Transform _exitDirection;

    private Quaternion _exitRotation;

    private Vector3 _exitVelocity;

    private float _exitLerpValue;

    /// <summary>
    /// Set by a Direction trigger so touch steering is ignored until the touch is no longer in
    /// Began or Moved.
    /// </summary>
    private bool _blockInput;

    private Rewired.Player _player;

    private Transform _checkPoint;

    private bool _rewinding;

    public float DrivingTime => Time.time - _startTime;

    public bool Drifting
    {
        get
        {
            // Drifting needs both a slip over 20 degrees and some motion, so a stopped car never
            // counts.
            if (DriftAngle > 20f && _rigidbody.velocity.magnitude > 0.1)
            {
                return true;
            }
            return false;
        }
    }

    public float DriftAngle => Vector3.Angle(base.transform.forward, _rigidbody.velocity);

    public float DriftAngleSigned => VectorMath.AngleSigned(base.transform.forward, _rigidbody.velocity, base.transform.up);

    public bool Driving
    {
        get;
        private set;
    }

    private void Awake()
    {
        _player = ReInput.players.GetPlayer(0);
        _rigidbody = GetComponent<Rigidbody>();
        // Expects the main camera to sit two levels under a pivot, with its parent as the gimbal,
        // and a scene object named LightPivot.
        _cameraPivot = Camera.main.transform.parent.parent;
        _cameraGimbal = Camera.main.transform.parent;
        _carPrefab = GetComponent<CarPrefab>();
        _lightPivot = GameObject.Find("LightPivot").transform;
    }

    private void Start()
    {
        StartCar();
    }

    private void FixedUpdate()
    {
        if (_wheelDirection == 0f && _rigidbody.velocity.magnitude > 0.1)
        {
            // Counter-steer grows with the square of the slip: at the 60-degree clamp with a 0.02
            // s step, 60 × 0.006 × 0.02 × 180 gives about 1.3 degrees, while 20 degrees gives
            // about 0.14.
            float slipAngle = VectorMath.AngleSigned(base.transform.forward, _rigidbody.velocity, base.transform.up);
            if (slipAngle > 60f)
            {
                slipAngle = 60f;
            }
            if (slipAngle < -60f)
            {
                slipAngle = -60f;
            }
            _wheelDirection = slipAngle * 0.006f * Time.deltaTime * Mathf.Abs(slipAngle * 3f);
        }
        // The first 0.2 s after StartCar applies no thrust or steering.
        if (!_rigidbody.isKinematic && DrivingTime > 0.2f)
        {
            // 27 × 2 × 100 gives a constant 5400 force along the car's nose; the speed clamp below
            // keeps it from accelerating past 27.
            _rigidbody.AddForce(base.transform.forward * _speed * 2f * 100f);
            if (_rigidbody.velocity.magnitude > _speed)
            {
                _rigidbody.velocity = _rigidbody.velocity.normalized * _speed;
            }
            // Eases 10% of the way toward the target each step, so turning ramps in and out rather
            // than snapping.
            _rotationValue = Mathf.Lerp(_rotationValue, _wheelDirection, 0.1f);
            _rigidbody.MoveRotation(base.transform.rotation * Quaternion.AngleAxis(_rotationValue, new Vector3(0f, 1f, 0f)));
            if (Singleton<GameManager>.Instance.Car.DriverAssist && _exitDirection != null)
            {
                // 0.0625 per step reaches 1 after 16 physics steps, with SmoothStep easing the
                // rotation and heading along the way.
                _exitLerpValue += 0.0625f;
                _rigidbody.MoveRotation(Quaternion.Lerp(_exitRotation, _exitDirection.rotation, Mathf.SmoothStep(0f, 1f, _exitLerpValue)));
                // Only the direction of velocity is blended; the current speed is kept.
                _rigidbody.velocity = _rigidbody.velocity.magnitude * Vector3.Lerp(_rigidbody.velocity, _exitDirection.forward, Mathf.SmoothStep(0f, 1f, _exitLerpValue)).normalized;
                if (_exitLerpValue >= 1f)
                {
                    // At the end it snaps to the trigger's exact heading and clears the blend.
                    _rigidbody.MoveRotation(_exitDirection.rotation);
                    _rigidbody.velocity = _rigidbody.velocity.magnitude * _exitDirection.forward.normalized;
                    _rotationValue = 0f;
                    _exitDirection = null;
                }
            }
            else
            {
                _exitDirection = null;
            }
        }
        if ((_cameraFollowing && Driving) || _rewinding)
        {
            // The pivot sits on the car and turns 10% of the way toward its yaw on each step.
            _cameraPivot.position = base.transform.position;
            _cameraRotationValue = Mathf.LerpAngle(_cameraPivot.rotation.eulerAngles.y, base.transform.rotation.eulerAngles.y, 0.1f);
            _cameraPivot.rotation = Quaternion.Euler(0f, _cameraRotationValue, 0f);
            RaycastHit hitInfo;
            float t = 0.1f;
            float minWallDistance = 4f;
            float maxWallDistance = 12f;
            float minCameraDistance = 7f;
            float maxCameraDistance = 14f;
            // A wall within 12 units behind pulls the camera in: distance maps linearly from 4..12
            // to 7..14, so a wall at 8 gives 10.5 and one at 2 gives 5.25.
            if (Physics.Raycast(base.transform.position, -base.transform.forward, out hitInfo, maxWallDistance, LayerMask.GetMask("Wall")))
            {
                float wallDistance = Vector3.Distance(base.transform.position, hitInfo.point);
                if (wallDistance <= maxWallDistance)
                {
                    float cameraDistance = (wallDistance - minWallDistance) * ((maxCameraDistance - minCameraDistance) / (maxWallDistance - minWallDistance)) + minCameraDistance;
                    // A camera farther back than the target distance pulls in at the fast 0.75 rate.
                    if (Camera.main.transform.localPosition.z < -cameraDistance)
                    {
                        t = 0.75f;
                    }
                    Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, new Vector3(Camera.main.transform.localPosition.x, Camera.main.transform.localPosition.y, -cameraDistance), t);
                }
            }
            else
            {
                // With no wall behind, the camera eases back to the full 14 units at the slow
                // rate.
                Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, new Vector3(Camera.main.transform.localPosition.x, Camera.main.transform.localPosition.y, -14f), t);
            }
        }
        if (_cameraFollowing && !Driving && !_rewinding)
        {
            // After a crash the gimbal swings toward the crash yaw; otherwise it returns to 0.
            _cameraGimbal.localRotation = Quaternion.Lerp(_cameraGimbal.localRotation, Quaternion.Euler(_cameraGimbal.localRotation.eulerAngles.x, _crashCamRotation, _cameraGimbal.localRotation.eulerAngles.z), 0.05f);
        }
        else
        {
            _cameraGimbal.localRotation = Quaternion.Lerp(_cameraGimbal.localRotation, Quaternion.Euler(_cameraGimbal.localRotation.eulerAngles.x, 0f, _cameraGimbal.localRotation.eulerAngles.z), 0.1f);
        }
        if (Driving)
        {
            // Recording covers only physics steps since the last checkpoint, which bounds how far
            // a rewind travels.
            _recording.Add(new RecordFrame
            {
                Position = _rigidbody.position,
                Rotation = _rigidbody.rotation
            });
        }
        if (_rewinding)
        {
            // The latest pose is popped on each step, so the car retraces its path backward at one
            // recorded step per physics step.
            if (_recording.Count > 0)
            {
                _rigidbody.position = _recording.Last().Position;
                _rigidbody.rotation = _recording.Last().Rotation;
                _rigidbody.velocity = Vector3.zero;
                _recording.RemoveAt(_recording.Count - 1);
            }
            else if (_checkPoint != null)
            {
                // Once the recording is exhausted, the car eases 5% per step toward the checkpoint
                // and restarts within 0.12 units of it.
                _rigidbody.position = Vector3.Lerp(_rigidbody.position, _checkPoint.position, 0.05f);
                _rigidbody.rotation = Quaternion.Lerp(_rigidbody.rotation, _checkPoint.rotation, 0.05f);
                _rigidbody.velocity = Vector3.zero;
                if (Vector3.Distance(_rigidbody.position, _checkPoint.position) < 0.12)
                {
                    _rewinding = false;
                    StartCar();
                }
            }
            else
            {
                _rewinding = false;
                // With no checkpoint reached, driving resumes from wherever the replay ended after
                // half a second.
                Invoke("StartCar", 0.5f);
            }
        }
    }

    private void Update()
    {
        // Cleared on every frame so that no input means zero, which lets FixedUpdate's
        // counter-steer run.
        _wheelDirection = 0f;
        if (Singleton<TouchManager>.Instance.TouchPhase == TouchPhase.Began || Singleton<TouchManager>.Instance.TouchPhase == TouchPhase.Moved)
        {
            if (!Singleton<TouchManager>.Instance.IsPointerOverUI && !_blockInput)
            {
                // The right half of the screen steers by +5 and the left by -5.
                if (Singleton<TouchManager>.Instance.TouchPosition.x > Screen.width * 0.5f)
                {
                    _wheelDirection = _rotationSpeed;
                }
                else
                {
                    _wheelDirection = -_rotationSpeed;
                }
            }
        }
        else
        {
            // Any other touch phase, including no touch, lifts the driver-assist input block.
            _blockInput = false;
        }
        // Rewired buttons override touch; holding both Left and Right cancels steering.
        if (_player != null && _player.GetAnyButton())
        {
            if (_player.GetButton("Left"))
            {
                _wheelDirection = -_rotationSpeed;
            }
            if (_player.GetButton("Right"))
            {
                _wheelDirection = _rotationSpeed;
            }
            if (_player.GetButton("Left") && _player.GetButton("Right"))
            {
                _wheelDirection = 0f;
            }
        }
        if (Driving && Drifting && _skidMarkLeft == null && _skidMarkRight == null)
        {
            // Both skid marks are spawned under the skid points when a drift begins, and only if
            // neither exists yet.
            _skidMarkLeft = Object.Instantiate(Singleton<GameManager>.Instance.Resources.Prefabs["Skidmark"], _carPrefab.Skids[0]);
            _skidMarkLeft.transform.localPosition = new Vector3(0f, 0.12f, 0f);
            _skidMarkRight = Object.Instantiate(Singleton<GameManager>.Instance.Resources.Prefabs["Skidmark"], _carPrefab.Skids[1]);
            _skidMarkRight.transform.localPosition = new Vector3(0f, 0.12f, 0f);
        }
        if (!Drifting && _skidMarkLeft != null && _skidMarkRight != null)
        {
            // When the drift ends the marks are unparented so they stay on the track, and new ones
            // spawn on the next drift.
            _skidMarkLeft.transform.SetParent(null);
            _skidMarkLeft = null;
            _skidMarkRight.transform.SetParent(null);
            _skidMarkRight = null;
        }
        if (Driving)
        {
            _frameCount++;
            // Under 10 fps means a frame longer than 0.1 s; any faster frame resets the streak.
            if (1f / Time.deltaTime < 10f)
            {
                _criticalFrameCount++;
            }
            else
            {
                _criticalFrameCount = 0;
            }
            if (_criticalFrameCount > 10)
            {
                _criticalFrameDrop = true;
            }
        }
        if (_lightPivot != null)
        {
            _lightPivot.position = base.transform.position;
        }
    }

    public void StopCar()
    {
        Driving = false;
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.isKinematic = true;
        _rotationValue = 0f;
        Dictionary<Vector3, float> wallDistances = new Dictionary<Vector3, float>();
        // Rays go out at the four diagonals relative to the car's nose, up to 100 units, on the
        // Wall layer only.
        Vector3[] diagonals = new Vector3[4]
        {
            Quaternion.Euler(0f, 45f, 0f) * base.transform.forward,
            Quaternion.Euler(0f, 135f, 0f) * base.transform.forward,
            Quaternion.Euler(0f, 225f, 0f) * base.transform.forward,
            Quaternion.Euler(0f, 315f, 0f) * base.transform.forward
        };
        foreach (Vector3 diagonal in diagonals)
        {
            if (Physics.Raycast(base.transform.position, diagonal, out RaycastHit hitInfo, 100f, LayerMask.GetMask("Wall")))
            {
                wallDistances.Add(diagonal, Vector3.Distance(base.transform.position, hitInfo.point));
            }
        }
        // Picks the diagonal with the shortest hit. If no ray hits, FirstOrDefault yields
        // Vector3.zero, no branch below matches, and _crashCamRotation keeps its previous value.
        Vector3 nearestDiagonal = wallDistances.OrderBy((KeyValuePair<Vector3, float> x) => x.Value).Select((KeyValuePair<Vector3, float> x) => x.Key).FirstOrDefault();
        if (nearestDiagonal == Quaternion.Euler(0f, 45f, 0f) * base.transform.forward)
        {
            _crashCamRotation = 45f;
        }
        if (nearestDiagonal == Quaternion.Euler(0f, 135f, 0f) * base.transform.forward)
        {
            _crashCamRotation = 135f;
        }
        if (nearestDiagonal == Quaternion.Euler(0f, 225f, 0f) * base.transform.forward)
        {
            _crashCamRotation = 225f;
        }
        if (nearestDiagonal == Quaternion.Euler(0f, 315f, 0f) * base.transform.forward)
        {
            _crashCamRotation = 315f;
        }
        float elapsed = Time.time - _startTime;
        // Average fps over the whole run since StartCar; the thresholds below stack, so 18 fps
        // sends both the 25 and the 20 events.
        float averageFps = _frameCount / elapsed;
        GameAnalytics.NewDesignEvent("Performance:FPS:Drift Session");
        if (averageFps < 25f)
        {
            GameAnalytics.NewDesignEvent("Performance:FPS:Low FPS 25");
        }
        if (averageFps < 20f)
        {
            GameAnalytics.NewDesignEvent("Performance:FPS:Low FPS 20");
        }
        if (averageFps < 15f)
        {
            GameAnalytics.NewDesignEvent("Performance:FPS:Low FPS 15");
        }
        if (_criticalFrameDrop)
        {
            GameAnalytics.NewDesignEvent("Performance:FPS:Critical FPS Drop");
        }
    }

    public void StopCamera()
    {
        // Ends driving and freezes the chase camera, so the gimbal eases back to zero yaw instead
        // of turning to a crash view.
        Driving = false;
        _cameraFollowing = false;
    }

    /// <summary>
    /// Resets the driving state, timers and frame counters for a new run; the recording and
    /// checkpoint are left intact.
    /// </summary>
    public void StartCar()
    {
        _exitDirection = null;
        _blockInput = false;
        Driving = true;
        _rigidbody.isKinematic = false;
        _startTime = Time.time;
        _frameCount = 0;
        _criticalFrameCount = 0;
        _criticalFrameDrop = false;
        _cameraFollowing = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (Driving && other.tag == "CheckPoint")
        {
            // Reaching a checkpoint while driving discards earlier poses, so a rewind returns here
            // at most.
            _checkPoint = other.transform;
            _recording = new List<RecordFrame>();
        }
        if (other.tag == "Direction" && Singleton<GameManager>.Instance.Car.DriverAssist)
        {
            // Captures the current rotation as the start of the 16-step driver-assist blend and
            // blocks touch steering until the touch ends.
            _exitDirection = other.transform;
            _exitRotation = base.transform.rotation;
            _exitVelocity = _rigidbody.velocity;
            _exitLerpValue = 0f;
            _rotationValue = 0f;
            Singleton<GameManager>.Instance.UI.HUD.DriverAssistBlink();
            _blockInput = true;
        }
    }

    public void RewindToCheckPoint()
    {
        // Only raises the flag; FixedUpdate performs the replay and restarts the car when it is
        // done.
        _rewinding = true;
    }

    /// <summary>
    /// One recorded physics pose of the car.
    /// </summary>
    private struct RecordFrame
    {
        public Vector3 Position;

        public Quaternion Rotation;
    }
}
