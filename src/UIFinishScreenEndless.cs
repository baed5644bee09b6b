/*
 * Shows the endless-mode result panel with a coin progress bar, a rewarded-ad button and a
 * leaderboard. Finish activates it, refreshes the buttons and empties the leaderboard, and hides
 * level selection and the garage when there is no internet connection. It then starts the
 * animation and schedules CountScore after one second and SetFinished after two. SwitchLeaderboard
 * requests entries for the current difficulty and the chosen type, and LoadLeaderboard, as the
 * callback, rebuilds the rows and scrolls toward the player's row at the end of the frame. Update
 * mirrors the coins, eases the progress bar and restarts the game when Left and Right are held
 * together.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class UIFinishScreenEndless : MonoBehaviour
{
	[SerializeField]
	private Text _coinsAmount;
	[SerializeField]
	private Text _finalScore;

	[SerializeField]
	private GameObject _variableButton;
	[SerializeField]
	private GameObject _leaderboard;
	[SerializeField]
	private GameObject _leaderboardEntryPrefab;

	[SerializeField]
	private Image _buttonGlobal;
	[SerializeField]
	private Image _buttonLocal;
	[SerializeField]
    private Image _buttonSocial;

    [SerializeField]
	private Color _colorNormal;
	[SerializeField]
	private Color _colorSelected;

	[SerializeField]
    private UILeaderboardEntry _leaderboardFirst;

    [SerializeField]
    private ScrollRect _scrollRect;

	[Space(10)]
	[SerializeField]
	private GameObject _buttonWatchAd;
	[SerializeField]
	private RectTransform _buttonNextUnlock;
	[SerializeField]
	private RectTransform _buttonProgressBar;
	[SerializeField]
	private Text _buttonCoins;

	[Space(10)]
	[SerializeField]
	private GameObject _buttonLevelSelection;

	[Space(10)]
	[SerializeField]
	private GameObject _buttonGarage;

	private int _coinsCurrent;
	private Animator _finishAnimator;

	private float _progressBarTarget = 170;

	private int _currentScore;
    private int _targetScore;

    /// <summary>
    /// Rewired player 0, fetched in Awake and polled in Update for the restart shortcut.
    /// </summary>
    private Rewired.Player _player;

	/// <summary>
	/// Set by SetFinished two seconds after Finish.
	/// </summary>
	private bool finished;
	/// <summary>
	/// Set when the restart transition starts, so holding both buttons does not start it again on
	/// every frame.
	/// </summary>
	private bool restarting;

	private int _countStep = 5;

	private void Awake()
	{
		_player = ReInput.players.GetPlayer(0);

		_finishAnimator = GetComponent<Animator>();
	}

	public void Finish()
	{
		gameObject.SetActive(true);

		SetButton();

		ClearLeaderboard();

		Invoke("CountScore", 1);

		if(!Singleton<GameManager>.Instance.User.InternetConnection)
		{
			_buttonLevelSelection.SetActive(false);
			_buttonGarage.SetActive(false);
		}

		_finishAnimator.Play("Animate In");

		Invoke("SetFinished", 2);
	}

	private void SetFinished()
	{
		finished = true;
	}

	public void SwitchLeaderboard(string typeString)
	{
		// All three tabs are reset to the normal color before the chosen one is highlighted. Any
		// string other than "Local" or "Social" selects Global.
		_buttonGlobal.color = _colorNormal;
		_buttonLocal.color = _colorNormal;
        _buttonSocial.color = _colorNormal;

        var type = Enums.LeaderboardType.Global;

        if (typeString == "Local")
        {
            type = Enums.LeaderboardType.Local;
            _buttonLocal.color = _colorSelected;
        }
        else if(typeString == "Social")
        {
            type = Enums.LeaderboardType.Social;
            _buttonSocial.color = _colorSelected;
        }
        else
        {
            type = Enums.LeaderboardType.Global;
            _buttonGlobal.color = _colorSelected;
        }

        // The request passes LoadLeaderboard as its callback to build the list.
        Singleton<GameManager>.Instance.User.GetLeaderboard(Singleton<GameManager>.Instance.Level.Difficulty, type, LoadLeaderboard);
	}

	private void ShowGlobalLeaderboard()
    {
        SwitchLeaderboard("Global");
    }

    public void LoadLeaderboard(List<LeaderboardEntry> entries, LeaderboardEntry first)
	{
		// Clearing comes first, so old rows and the top entry disappear even when one of the
		// checks below returns early.
		ClearLeaderboard();
		
		if (entries == null || entries.Count == 0)
			return;

		if(first == null)
			return;

		if (_leaderboard == null)
			return;

		if (_leaderboardEntryPrefab == null)
			return;

        if(_leaderboardFirst != null)
        {
			_leaderboardFirst.SetData(first);
			_leaderboardFirst.gameObject.SetActive(true);
        }

		var highlightedEntryPosition = 0;
		var hasBeenMarked = false;

		// highlightedEntryPosition stops counting at the first IsMe entry, so it ends as that
		// entry's zero-based index; for example, the player in fourth place gives 3.
		foreach (var entry in entries)
		{
			var newButton = Instantiate(_leaderboardEntryPrefab, _leaderboard.transform);
			var leaderboardEntry = newButton.GetComponent<UILeaderboardEntry>();

			leaderboardEntry.SetData(entry);

			// Scale is reset to 1 after the row is parented under the leaderboard.
			newButton.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

			if(entry.IsMe)
			{
				hasBeenMarked = true;
			}

			if(!hasBeenMarked)
			{
				highlightedEntryPosition++;
			}

		}
		
        if(!hasBeenMarked)
        {
            // With no IsMe entry, position 0 gives a scroll value of 1 + stepLength, just above
            // the top end.
            highlightedEntryPosition = 0;
        }

		// Each index moves the view down by 1/(count-3), where 1 is the top, and by 1 with four
		// entries or fewer. For example, 13 entries give 0.1 per step, and index 5 gives
		// 1 - 4 × 0.1 = 0.6.
		var stepLength = 1f / Mathf.Max(1, entries.Count() - 3);
        var scrollPosition = 1f - (highlightedEntryPosition - 1) * stepLength;

        StartCoroutine(SetScrollPosition(scrollPosition));
	}

    private IEnumerator SetScrollPosition(float position)
    {
		// Waits until the end of the frame, after the new rows are added, before setting the
		// position.
		yield return new WaitForEndOfFrame();

		if(_scrollRect != null)
        {
            _scrollRect.verticalNormalizedPosition = position;
        }
    }

	private void ClearLeaderboard()
	{
		if(_leaderboardFirst != null && _leaderboardFirst.gameObject != null)
		{
			_leaderboardFirst.gameObject.SetActive(false);
		}

		if (_leaderboard == null)
			return;

		// Unity carries out Destroy at the end of the frame, so looping over the children while
		// destroying them still visits each one.
		foreach (Transform child in _leaderboard.transform)
		{
			Destroy(child.gameObject);
		}
	}

	private void SetButton()
	{
		if (Singleton<GameManager>.Instance.Ads.IsRewardedVideoAvailable())
		{
			_buttonWatchAd.SetActive(true);
			_buttonNextUnlock.anchoredPosition = new Vector2(-65, 0);
		}
		else
		{
			_buttonWatchAd.SetActive(false);
			_buttonNextUnlock.anchoredPosition = new Vector2(0, 0);
		}

		UpdateProgressBar();
	}

	private void UpdateProgressBar()
	{
		_buttonCoins.text = Mathf.Clamp(Singleton<GameManager>.Instance.User.Coins, 0, 100).ToString() + "/100";

		// Same mapping as the other finish screen: 0 coins give -170 and 100 or more give 0.
		_progressBarTarget = -(170 - Mathf.Clamp(Singleton<GameManager>.Instance.User.Coins, 0, 100) * 1.7f);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	private void Update()
	{
		if (Singleton<GameManager>.Instance.User.Coins != _coinsCurrent)
		{
			if (_coinsCurrent != 0)
			{
				iTween.PunchScale(_coinsAmount.gameObject, Vector3.one * 0.5f, 1);
			}

			_coinsCurrent = Singleton<GameManager>.Instance.User.Coins;
			_coinsAmount.text = Singleton<GameManager>.Instance.User.Coins.ToString();

			UpdateProgressBar();
		}

		_buttonProgressBar.sizeDelta = new Vector2(Mathf.Lerp(_buttonProgressBar.sizeDelta.x, _progressBarTarget, 0.2f), _buttonProgressBar.sizeDelta.y);

		// Holding Left and Right together restarts the game; the restarting flag blocks repeat
		// transitions.
		if (_player != null && _player.GetButton("Left") && _player.GetButton("Right") && !restarting)
		{
			Singleton<GameManager>.Instance.UI.Transition("Game");

			restarting = true;
		}
	}

	private void FixedUpdate()
	{
		if (_currentScore < _targetScore)
			_currentScore += _countStep;

		if (_currentScore > _targetScore)
			_currentScore = _targetScore;

		_finalScore.text = _currentScore.ToString();
	}

	private void CountScore()
	{
		_currentScore = 0;
		_targetScore = Singleton<GameManager>.Instance.Stats.Score;

		// About 50 fixed steps, and at least 1 point per step.
		_countStep = Mathf.Max(1, _targetScore / 50);
	}

	public void GetDailyCoins()
	{
		// Records today's short date under "DailyCoins", then grants 20 coins.
		Singleton<GameManager>.Instance.Stats.SetPlayerPref("DailyCoins", System.DateTime.Now.ToShortDateString());

		RewardPlayer();
	}

	public void ShowRewardedAd()
    {
        Singleton<GameManager>.Instance.Ads.ShowRewardedVideo(RewardPlayer);
    }
	
	/// <summary>
	/// Grants 20 coins and refreshes the ad button and bar; Update picks up the new total for the
	/// label.
	/// </summary>
	private void RewardPlayer()
	{
		Singleton<GameManager>.Instance.User.AddCoins(20);

		SetButton();
	}
}
