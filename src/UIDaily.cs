/*
 * Shows the daily reward panel only while the user is logged in and a daily reward is available.
 * Update calls SetVisible only when that condition differs from _visible, so the panel changes
 * state once per transition rather than every frame. Each change refreshes the day icons, text
 * colors, reward objects and challenge label through UpdateDaily. CollectReward hands the claim to
 * the user manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDaily : MonoBehaviour
{
    [SerializeField] private CanvasGroup _canvasGroup;
    [SerializeField] private Material _monochromeMaterial;
    [SerializeField] private Text _dailyChallengeText;
    [SerializeField] private Image[] _dailyIcons;
    [SerializeField] private Text[] _dailyText;
    [SerializeField] private GameObject[] _dailyRewards;
    [SerializeField] private Color _dailyTextNormal;
    [SerializeField] private Color _dailyTextHighlight;

    private bool _visible;

    private void Awake()
    {
        // Seeded from the canvas group's starting state, so the first Update acts only if that
        // state is wrong.
        _visible = _canvasGroup.interactable;
    }

    private void Update()
    {
        if (GameManager.Instance.User.AuthState == UserManager.AuthenticationState.LoggedIn && GameManager.Instance.User.DailyAvailable == true)
        {
            if (_visible == false)
            {
                SetVisible(true);
            }
        }
        else
        {
            if (_visible == true)
            {
                SetVisible(false);
            }
        }
    }

    private void UpdateDaily()
    {
        for (int i = 0; i < _dailyIcons.Length; i++)
        {
            // Days up to DailyDay appear in full color and later days in monochrome; with DailyDay
            // 3, icons 0 to 2 are in color.
            if (GameManager.Instance.User.DailyDay >= i + 1)
            {
                _dailyIcons[i].material = null;
            }
            else
            {
                _dailyIcons[i].material = _monochromeMaterial;
            }
        }

        for (int i = 0; i < _dailyText.Length; i++)
        {
            // Only the current day's text is highlighted and only its reward object is active;
            // DailyDay 0 or past the array length matches none.
            if (GameManager.Instance.User.DailyDay == i + 1)
            {
                _dailyText[i].color = _dailyTextHighlight;
            }
            else
            {
                _dailyText[i].color = _dailyTextNormal;
            }
        }

        for (int i = 0; i < _dailyRewards.Length; i++)
        {
            if (GameManager.Instance.User.DailyDay == i + 1)
            {
                _dailyRewards[i].SetActive(true);
            }
            else
            {
                _dailyRewards[i].SetActive(false);
            }
        }

        _dailyChallengeText.text = I2.Loc.LocalizationManager.GetTermTranslation("Menu/" + GameManager.Instance.User.DailyChallenge.ToString()).ToUpper();
    }

    private void SetVisible(bool value)
    {
        _canvasGroup.alpha = value ? 1 : 0;
        _canvasGroup.interactable = value;
        _canvasGroup.blocksRaycasts = value;
        _visible = value;
        UpdateDaily();
    }

    public void CollectReward()
    {
        GameManager.Instance.User.CollectDailyReward();
    }
}
