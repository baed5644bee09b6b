/*
 * Shows the daily challenge as a sliding box with localized uppercase text and progress. When the
 * user's progress rises above the last seen value, the box slides in for two seconds. Each
 * increase that reaches 100 or more also grants 10 gems. The box eases 20% per step toward y 150
 * or the visible position, and the fill bar and number ease 10% per step.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDailyChallenge : MonoBehaviour
{
    [SerializeField]
    private RectTransform _box;

    [SerializeField]
    private Image _progressFill;

    [SerializeField]
    private Text _challengeText;

    [SerializeField]
    private Text _progressText;
    
    private int _targetPercentage;
    private float _lerpPercentage;

    private float _hideTime;
    /// <summary>
    /// Visible y is -40, or -90 when the UI reports a notch.
    /// </summary>
    private float _visiblePosition = -40.0f;

    void Awake()
    {
        _box.anchoredPosition = new Vector2(_box.anchoredPosition.x, 150);

        _challengeText.text = I2.Loc.LocalizationManager.GetTermTranslation("Menu/"+ Singleton<GameManager>.Instance.User.DailyChallenge).ToUpper();

        _progressText.text = Singleton<GameManager>.Instance.User.DailyChallengeProgress.ToString();
        // Progress is a percentage; for example, 40 gives a fill of 0.4.
        _progressFill.fillAmount = Singleton<GameManager>.Instance.User.DailyChallengeProgress * 0.01f;
        _targetPercentage = Singleton<GameManager>.Instance.User.DailyChallengeProgress;

        if (Singleton<GameManager>.Instance.UI.HasNotch == true)
        {
            _visiblePosition = -90.0f;
        }
    }

    void FixedUpdate()
    {
        if (Singleton<GameManager>.Instance.User.DailyChallengeProgress > _targetPercentage)
        {
            _targetPercentage = Singleton<GameManager>.Instance.User.DailyChallengeProgress;
            // _hideTime starts at 0, so the box stays at 150 until the first increase.
            _hideTime = Time.time + 2.0f;

            //flying gem reward
            if (_targetPercentage >= 100)
            {
                Singleton<GameManager>.Instance.User.AddGems(10);
            }
        }

        if (Time.time > _hideTime)
        {
            _box.anchoredPosition = new Vector2(_box.anchoredPosition.x, Mathf.Lerp(_box.anchoredPosition.y, 150, 0.2f));
        }
        else
        {
            _box.anchoredPosition = new Vector2(_box.anchoredPosition.x, Mathf.Lerp(_box.anchoredPosition.y, _visiblePosition, 0.2f));
        }

        _progressFill.fillAmount = Mathf.Lerp(_progressFill.fillAmount, Singleton<GameManager>.Instance.User.DailyChallengeProgress * 0.01f, 0.1f);
        // _lerpPercentage starts at 0, so the number counts up on open; with a target of 50 it
        // goes 0, 5, 9.5 and so on.
        _lerpPercentage = LerpPercentage(_lerpPercentage, _targetPercentage, 0.1f);
        _progressText.text = Mathf.RoundToInt(_lerpPercentage).ToString();




    }

    private float LerpPercentage(float a, float b, float t)
    {
        // Unclamped linear interpolation: a value of t above 1 would overshoot b.
        return (b - a) * t + a;
    }

}
