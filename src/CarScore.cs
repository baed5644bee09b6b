/*
 * Scores drifting through corners and tracks spins for the car it sits on. Trigger callbacks keep
 * the set of touched curbs and the current corner collider up to date. FixedUpdate turns that
 * state into per-step points for the HUD and the game stats while the car is in a corner. Leaving
 * a corner, or entering a different one, runs EndCorner, which awards a bonus when no curb was
 * touched. Heading changes are summed separately to detect a full spin, and wall hits shake the
 * camera, report a crash and clear the corner state. All scoring and trigger work waits until the
 * car has driven for one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CarControl))]
public class CarScore : MonoBehaviour
{
    private bool _inCorner;
    private bool _onCurb;
    private int _multiplier = 1;
    private int _curbCounter;
    private int _cornerCounter;
    private float _textTime;
    private int _cornerPoints;
    /// <summary>
    /// The corner the car is in, or null; only one corner is tracked at a time.
    /// </summary>
    private Collider _cornerCollider;
    /// <summary>
    /// Every curb trigger currently overlapped, kept without duplicates, so leaving one of two
    /// overlapping curbs still leaves the car on a curb.
    /// </summary>
    private List<Collider> _curbColliders = new List<Collider>();
    private UIHUD _hud;
    private CarControl _carControl;
    private bool _effectAdjusted;
    private GameObject _lastChunk;
    /// <summary>
    /// Starts at -5 so the first GrowLevel call comes only after eleven chunk triggers; after that
    /// the count restarts at 1 and growth comes every five chunks.
    /// </summary>
    private int _chunkCount = -5;
    /// <summary>
    /// Car heading from the previous physics step, the baseline for the per-step turn measured in
    /// FixedUpdate.
    /// </summary>
    private float _previousAngle;
    /// <summary>
    /// Turn summed in one direction; it restarts from the latest step whenever the direction flips.
    /// </summary>
    private float _currentSpin;
    /// <summary>
    /// Time the spin first passed 360 degrees, or zero while no spin is pending.
    /// </summary>
    private float _donutSuccesTime;
    private bool _positiveSpin = true;

    private void Start()
    {
        _carControl = GetComponent<CarControl>();
        _hud = GameObject.Find("HUD").GetComponent<UIHUD>();
        _hud.Score = 0;
        Vector3 pos = _hud.StreetHUD.localPosition;
        // Moves the street HUD under the car while keeping its local position, so it follows the
        // car at the same offset it had under its old parent.
        _hud.StreetHUD.SetParent(transform);
        _hud.StreetHUD.localPosition = pos;

        _previousAngle = transform.eulerAngles.y;
        _donutSuccesTime = 0f;
    }

    private void FixedUpdate()
    {
        if (_carControl.DrivingTime < 1f) return;

        if (_carControl.Driving && !GameManager.Instance.Car.DriverAssist)
        {
            // eulerAngles.y lies in 0 to 360, so a raw difference across the wrap is off by 360;
            // e.g. 350 after 10 gives 340, corrected to -20, and 10 after 350 gives -340,
            // corrected to 20.
            float difference = transform.eulerAngles.y - _previousAngle;
            if (difference > 180f)
            {
                difference = transform.eulerAngles.y - (360f + _previousAngle);
            }
            if (difference < -180f)
            {
                difference = transform.eulerAngles.y + 360f - _previousAngle;
            }
            if (difference >= 0f)
            {
                _positiveSpin = true;
            }
            else
            {
                _positiveSpin = false;
            }

            // Zero counts as positive, so a fresh spin of either sign starts cleanly from zero.
            bool positive = _currentSpin >= 0f;
            // A change of direction drops the earlier sum, so only unbroken rotation one way can
            // reach 360 degrees.
            if (positive != _positiveSpin)
            {
                _currentSpin = difference;
            }
            else
            {
                _currentSpin += difference;
            }

            _previousAngle = transform.eulerAngles.y;
            if (Mathf.Abs(_currentSpin) > 360f && _donutSuccesTime == 0f)
            {
                _donutSuccesTime = Time.time;
            }

            // The achievement fires half a second after the spin passed 360; both values are reset
            // so the next donut needs another full turn.
            if (_donutSuccesTime > 0f && Time.time > _donutSuccesTime + .5f)
            {
                GameManager.Instance.User.UnlockAchievement("Rotate_360");
                Debug.Log("DONUT!");
                _donutSuccesTime = 0f;
                _currentSpin = 0f;
            }
        }


        _onCurb = _curbColliders.Count > 0;
        _inCorner = _cornerCollider != null;

        //Corner Calculation
        if (_inCorner)
        {
            // Counts physics steps spent in the corner; _curbCounter records how many of those
            // steps touched a curb.
            _cornerCounter++;

            if (_onCurb)
            {
                _curbCounter++;
            }

            // Drifting off the curb earns 1 point per step, plus 1 above 40 degrees and 1 more
            // above 60; e.g. a 50 degree drift earns 2 per step. The same points go to the game
            // score.
            if (_carControl.Drifting && !_onCurb)
            {
                _cornerPoints++;
                GameManager.Instance.Stats.Score++;

                if (_carControl.DriftAngle > 40f)
                {
                    _cornerPoints++;
                    GameManager.Instance.Stats.Score += 1;
                }
                if (_carControl.DriftAngle > 60f)
                {
                    _cornerPoints++;
                    GameManager.Instance.Stats.Score += 1;
                }

                _hud.Score = _cornerPoints;
            }
        }
        else
        {
            // Outside a corner the HUD shows zero; the corner's points stay in _cornerPoints until
            // the next corner resets them.
            _hud.Score = 0;
        }
    }

    // COLLIDERS
    private void OnTriggerEnter(Collider trigger)
    {
        if (_carControl.DrivingTime < 1f) return;

        //Add curb to state
        if (trigger.tag == "Curb")
        {
            // Enter can repeat for a collider already held, so it is added only once.
            if (!_curbColliders.Contains(trigger))
            {
                _curbColliders.Add(trigger);
            }
        }

        //Set corner state
        if (trigger.tag == "Corner")
        {
            // Re-entering the same corner keeps its counters; a different corner first closes the
            // open one so its bonus is judged before the counters reset.
            if (_cornerCollider != trigger)
            {
                if (_cornerCollider != null)
                {
                    EndCorner();
                }

                _cornerCounter = 0;
                _curbCounter = 0;
                _cornerPoints = 0;
                _effectAdjusted = false;
            }

            if (_cornerCollider != trigger)
            {
                _cornerCollider = trigger;
            }
        }

        //Add new level chunk
        if (GameManager.Instance.Level.GameMode == Enums.GameMode.Endless && _carControl.Driving)
        {
            if (trigger.tag == "Level Chunk")
            {
                // Example: -5 rises to 6 on the eleventh chunk, growing the level by five chunks
                // and restarting at 1, so the next growth comes five chunks later.
                _chunkCount++;
                if (_chunkCount > 5)
                {
                    GameManager.Instance.Level.GrowLevel(5);
                    _chunkCount = 1;
                }
            }
        }
    }

    private void OnTriggerExit(Collider trigger)
    {
        if (_carControl.DrivingTime < 1f) return;

        //Remove curb from state
        if (trigger.tag == "Curb")
        {
            if (_curbColliders.Contains(trigger))
            {
                _curbColliders.Remove(trigger);
            }
        }

        //Remove corner from state
        if (trigger.tag == "Corner")
        {
            // Leaving some other corner collider is ignored, since a newer corner may already have
            // replaced it.
            if (_cornerCollider == trigger)
            {
                EndCorner();
            }
        }

        if (trigger.tag == "Finish")
        {
            // Leaving the finish trigger ends the level as a finish, not a crash.
            GameManager.Instance.EndLevel(false);
        }
    }

    private void EndCorner()
    {
        // Clearing _cornerCollider here means a later exit from this corner no longer matches and
        // cannot close it twice.
        GameManager.Instance.Stats.Corners++;
        _cornerCollider = null;
        _textTime = Time.time;

        //Display message for no curb during corner
        if (_curbCounter == 0 && _cornerPoints > 0)
        {
            // Runs only when no physics step in the corner touched a curb and some points were
            // earned; the popup is placed at fixed HUD coordinates.
            GameObject newMessagePopup = Instantiate(Resources.Load<GameObject>("UI/Score Flame"), _hud.transform);
            UIScoreFlame messagePopupComponent = newMessagePopup.GetComponent<UIScoreFlame>();
            newMessagePopup.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 280f);
            newMessagePopup.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            messagePopupComponent.Score.text = _cornerPoints.ToString();
            messagePopupComponent.Message.text = I2.Loc.ScriptLocalization.Game.NoCurb.ToUpper();
            messagePopupComponent.Multiplier.text = "x2";
            // The corner's points were already added per step, so adding them again here doubles
            // them, as the x2 label shows.
            GameManager.Instance.Stats.Score += _cornerPoints;

            GameManager.Instance.Stats.PerfectCorners++;
            if (GameManager.Instance.User.DailyChallenge == "PerfectCorners")
            {
                GameManager.Instance.User.AddDailyChallengeProgress(10);
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag == "Wall")
        {
            Hashtable vars = new Hashtable();
            vars.Add("islocal", true);
            // The shake runs along the camera's right axis, applied in local space to the camera's
            // parent.
            vars.Add("amount", Camera.main.transform.right * .4f);
            vars.Add("time", .4f);
            iTween.ShakePosition(Camera.main.transform.parent.gameObject, vars);

            // Crash is reported only while driving, but the corner and curb state is cleared on
            // every wall hit.
            if (_carControl.Driving)
            {
                GameManager.Instance.Crash();
            }

            _curbColliders = new List<Collider>();
            _cornerCollider = null;
            _cornerPoints = 0;
            _multiplier = 1;
            _effectAdjusted = false;
        }
    }
}
