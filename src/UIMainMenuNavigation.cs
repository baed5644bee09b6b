/*
 * Runs the main menu carousel by sliding a camera pivot along z between three stops at 0, 20 and
 * 40. Each stop is one entry (Drift, Garage, Challenge) and has a matching dot, button label,
 * tooltip and transition target. The arrow buttons step the target position and wrap around, while
 * the end of a touch snaps it to the nearest stop. SetMenu turns the target position into an index
 * and refreshes all labels and the stored selection.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class UIMainMenuNavigation : MonoBehaviour
{
    [SerializeField]
    private Transform _cameraPivot;

    private float _targetCameraPosition;
    private float _touchStart;
    private float _touchCurrent;
    private float _startTarget;

    [SerializeField]
    private Text _buttonText;
    [SerializeField]
    private Text _tooltipText;
    [SerializeField]
    private Transform _dotContainer;

    private bool _overrideTargetCameraPosition;
    private string _selection = "Level Selection";

    void Start ()
    {
        _targetCameraPosition = _cameraPivot.position.z;
    }

    void Update ()
    {
        // When a touch ends, the target snaps to the nearest multiple of 20 within 0 to 40, unless
        // an arrow button has just set it; example: 27 becomes 20 and 33 becomes 40.
        if(Singleton<TouchManager>.Instance.TouchPhase == TouchPhase.Ended)
        {
            if (!_overrideTargetCameraPosition)
            {
                _targetCameraPosition = Mathf.Round(_targetCameraPosition / 20f) * 20f;
                _targetCameraPosition = Mathf.Clamp(_targetCameraPosition, 0f, 40f);
            }

            // The override lasts only until the next touch ends.
            _overrideTargetCameraPosition = false;

            SetMenu();
        }

        // Moves the camera a fraction of the way to the target each frame, scaled by frame time,
        // so the slide eases out.
        _cameraPivot.position = Vector3.Lerp(_cameraPivot.position, new Vector3(_cameraPivot.position.x, _cameraPivot.position.y, _targetCameraPosition), 10f * Time.deltaTime);

        SetMenu();
    }

    public void MainButton()
    {
        if(_selection == "Level Selection")
        {
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "User", "Drift");
        }


        Singleton<GameManager>.Instance.UI.Transition(_selection);
    }

    /// <summary>
    /// Steps one stop right; going past 40 gives 60, which is above 50 and wraps to 0.
    /// </summary>
    public void NavigateRight()
    {
        _targetCameraPosition += 20;

        if(_targetCameraPosition > 50)
        {
            _targetCameraPosition = 0;
        }

        _overrideTargetCameraPosition = true;

        SetMenu();
    }

    /// <summary>
    /// Steps one stop left; going below 0 gives -20, which is below -10 and wraps to 40.
    /// </summary>
    public void NagivateLeft()
    {
        _targetCameraPosition -= 20;

        if (_targetCameraPosition < -10)
        {
            _targetCameraPosition = 40;
        }

        _overrideTargetCameraPosition = true;

        SetMenu();
    }

    private void SetMenu()
    {
        // Example: a target of 20 gives index 1 (Garage); values outside 0 to 40 are clamped
        // first, so the index is always 0, 1 or 2.
        int index = Mathf.RoundToInt(Mathf.Clamp(_targetCameraPosition, 0f, 40f) / 20f);

        if(index < 0)
        {
            index = 0;
        }

        // All dots are dimmed and then only the current one is darkened; the highlight is skipped
        // if the container has fewer children than the index.
        foreach(Image dot in _dotContainer.GetComponentsInChildren<Image>())
        {
            dot.color = new Color(0, 0, 0, 0.15f);
        }

        if(index < _dotContainer.childCount)
        {
            _dotContainer.GetChild(index).GetComponent<Image>().color = new Color(0, 0, 0, 0.35f);
        }


        string buttonText = ScriptLocalization.Menu.Drift.ToUpper();
        if(index == 1)
        {
            buttonText = ScriptLocalization.Menu.Garage.ToUpper();
        }
        if (index == 2)
        {
            buttonText = ScriptLocalization.Challenge.ChallengeAFriend.ToUpper();
        }

        _buttonText.text = buttonText;

        string tooltipText = ScriptLocalization.Menu.Tooltip_Drift.ToUpper();
        if (index == 1)
        {
            tooltipText = ScriptLocalization.Menu.Tooltip_Garage.ToUpper();
        }
        if (index == 2)
        {
            tooltipText = ScriptLocalization.Challenge.Tooltip_ChallengeAFriend.ToUpper();
        }
        _tooltipText.text = tooltipText;

        // The selection string is the name handed to the UI transition by MainButton.
        _selection = "Level Selection";
        if (index == 1)
        {
            _selection = "Garage";
        }
        if (index == 2)
        {
            _selection = "Challenge";
        }
    }

    public void ChallengeFriend()
    {
        Singleton<GameManager>.Instance.UI.Transition("Challenge");
    }
}
