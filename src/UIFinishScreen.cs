/*
 * Shows the end-of-level result panel. Finish activates the panel, chooses which buttons appear,
 * plays the entry animation and schedules CountScore one second later; FixedUpdate then counts the
 * displayed score up toward the run's score. Finish also colors one cone image per sorted target
 * score the run has passed and, on levels above zero, schedules a 5-coin award for each target
 * newly passed. Update checks the user's coin total every frame, punches the coin label when it
 * changes and eases the progress bar toward a width that UpdateProgressBar derives from the coins.
 * Rewarded ads and daily coins both grant 20 coins through RewardPlayer, which refreshes the
 * buttons.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIFinishScreen : MonoBehaviour
{
	[SerializeField]
	private Text _coinsAmount;
	[SerializeField]
	private Text _finalScore;
	[SerializeField]
	private GameObject _buttonNext;
	[SerializeField]
	private GameObject _buttonContinue;
	[SerializeField]
	private GameObject _buttonLevelSelection;

	[SerializeField]
	private GameObject _conesContainer;
	[SerializeField]
	private GameObject _nextCone;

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
	private UITutorial _tutorial;

	[SerializeField]
	private Image[] _cones;
	[SerializeField]
	private Sprite _coneMono;
	[SerializeField]
	private Sprite _coneColor;

	[SerializeField]
	private GameObject[] _coins;

	private int _currentScore;
	private int _targetScore;
	private int _coinsCurrent;
	private Animator _finishAnimator;

	/// <summary>
	/// Width that Update eases _buttonProgressBar toward; UpdateProgressBar replaces this starting
	/// value.
	/// </summary>
	private float _progressBarTarget = 170;

	/// <summary>
	/// Amount FixedUpdate adds to the shown score per step; CountScore recomputes it from the
	/// score.
	/// </summary>
	private int _countStep = 5;

	private void Awake()
	{
		_finishAnimator = GetComponent<Animator>();
	}

	public void Finish(bool crash)
	{
		gameObject.SetActive(true);
		_buttonNext.SetActive(!crash);

		// On level 0 the next and level-selection buttons are hidden, Continue appears only
		// without a crash, and the tutorial popup and its pending invokes are dismissed.
		if (Singleton<GameManager>.Instance.Level.CurrentLevel == 0)
		{
			_buttonContinue.SetActive(!crash);
			_buttonNext.SetActive(false);
			_buttonLevelSelection.SetActive(false);

			_tutorial.CancelInvoke();
			_tutorial.HidePopup();
		}

		SetButton();

		_finishAnimator.Play("Animate In");

		Invoke("CountScore", 1);

		var numberOfReachedCones = 0;
		var targetScoreForNextCone = 0;

		// The index of the first sorted target above the score equals the number of targets
		// reached. For example, targets 100, 200 and 300 with a score of 250 give a next cone at
		// 300 and 2 reached. If no target is above the score, the value stays 0 and the else
		// branch treats all three as reached.
		var targetScores = Singleton<GameManager>.Instance.Level.GetTargetScores().OrderBy(x => x).ToArray();
		for (var i = 0; i < targetScores.Length; i++)
		{
			if (targetScores[i] > Singleton<GameManager>.Instance.Stats.Score)
			{
				targetScoreForNextCone = targetScores[i];
				numberOfReachedCones = i;
				break;
			}
		}

		if (targetScoreForNextCone != 0)
		{
			_nextCone.GetComponent<Text>().text = string.Format(I2.Loc.ScriptLocalization.Game.NextConeAt, targetScoreForNextCone.ToString()).ToUpper();
		}
		else
		{
			_nextCone.GetComponent<Text>().text = I2.Loc.ScriptLocalization.Game.Perfect_.ToUpper();
			numberOfReachedCones = 3;
		}

		// Every cone is reset to mono first, so colors from an earlier Finish call don't carry
		// over.
		foreach (var cone in _cones)
		{
			cone.sprite = _coneMono;
		}
		for (var i = 0; i < numberOfReachedCones; i++)
		{
			_cones[i].sprite = _coneColor;
		}

		if (crash)
		{
			numberOfReachedCones = 0;
		}

		// All coin icons are hidden here; the loop below shows only the ones that pay out.
		foreach (var coin in _coins)
		{
			coin.SetActive(false);
		}

		if (Singleton<GameManager>.Instance.Level.CurrentLevel > 0)
		{
			var previousScore = 0;
			var currentScore = Singleton<GameManager>.Instance.Stats.Score;
			// For example, level 3 reads its stored best under "Career.Level.3".
			var leaderboardKey = string.Concat("Career.Level.", Singleton<GameManager>.Instance.Level.CurrentLevel);

			if(Singleton<GameManager>.Instance.User.LeaderboardScores.ContainsKey(leaderboardKey))
			{
				previousScore = Singleton<GameManager>.Instance.User.LeaderboardScores[leaderboardKey];
			}

			// Coins are paid only for reached targets (none after a crash) above the previous best and
			// strictly below the new score, so each target pays once. With no stored best, the
			// previous score is 0.
			for (var i = 0; i < numberOfReachedCones; i++)
			{
				if (targetScores[i] > previousScore && currentScore > targetScores[i])
				{
					_coins[i].SetActive(true);

					// The first coin lands 1.76 s after Finish and each later one 0.58 s after
					// that, so i = 2 fires at 2.92 s; each Invoke adds 5 coins.
					var coinInvokeTime = 1.76f + 0.58f * i;

					Invoke("AddCoinsForCone", coinInvokeTime);
				}
			}
		}
	}

	private void AddCoinsForCone()
	{
		Singleton<GameManager>.Instance.User.AddCoins(5);
	}

	/// <summary>
	/// When an ad is available, the unlock button moves 65 units left to make room for the ad
	/// button.
	/// </summary>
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

	/// <summary>
	/// Coins are clamped to 0..100, and the target width is -(170 - coins × 1.7): 0 coins give
	/// -170, 50 give -85, and 100 or more give 0.
	/// </summary>
	private void UpdateProgressBar()
	{
		_buttonCoins.text = Mathf.Clamp(Singleton<GameManager>.Instance.User.Coins, 0, 100) + "/100";

		_progressBarTarget = -(170 - Mathf.Clamp(Singleton<GameManager>.Instance.User.Coins, 0, 100) * 1.7f);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// _coinsCurrent starts at 0, so the first sync skips the punch. The bar then moves a fifth of
	/// the remaining distance each frame.
	/// </summary>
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
	}

	/// <summary>
	/// Until CountScore runs, both values are 0 and the label shows 0. The clamp removes any
	/// overshoot from the last step.
	/// </summary>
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

		// The count takes about 50 fixed steps: a score of 1000 counts by 20, and any score below
		// 100 counts by 1.
		_countStep = Mathf.Max(1, _targetScore / 50);
	}

	public void GetDailyCoins()
	{
		// Stores today's short date string under "DailyCoins" before the 20-coin reward is
		// granted.
		Singleton<GameManager>.Instance.Stats.SetPlayerPref("DailyCoins", System.DateTime.Now.ToShortDateString());

		RewardPlayer();
	}

	public void ShowRewardedAd()
	{
		// RewardPlayer is passed as the callback, so coins are granted only when the ad service
		// invokes it.
		Singleton<GameManager>.Instance.Ads.ShowRewardedVideo(RewardPlayer);
	}

	private void RewardPlayer()
	{
		Singleton<GameManager>.Instance.User.AddCoins(20);

		SetButton();
	}
}
