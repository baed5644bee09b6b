/*
 * Shows the result panel for a challenge run. Finish activates the panel and lets CheckChallenge
 * choose the icon, message and buttons. It then plays the entry animation and, after one second,
 * starts the score count-up that FixedUpdate advances. For a challenge whose State is not "NEW",
 * each finish uses up one of the lives stored in player prefs for that challenge, starting from 5.
 * Beating the challenge score or running out of lives records the score and clears that count. For
 * a "NEW" challenge, a run without a crash counts as a win, and Continue then creates the
 * challenge with that score.
 */
using UnityEngine;
using UnityEngine.UI;

using I2.Loc;

public class UIFinishScreenChallenge : MonoBehaviour
{
	[SerializeField]
	private Text _coinsAmount;
	[SerializeField]
	private Text _finalScore;

	[SerializeField]
	private Text _message;

	[SerializeField]
	private GameObject _buttonContinue;
	[SerializeField]
	private GameObject _buttonTryAgain;
	[SerializeField]
	private GameObject _buttonExit;

	[SerializeField]
	private GameObject _iconWin;
	[SerializeField]
	private GameObject _iconLose;

	private int _currentScore;
	private int _targetScore;
	private int _coinsCurrent;
	private Animator _finishAnimator;

	private int _countStep = 5;
	
	private void Awake()
	{
		_finishAnimator = GetComponent<Animator>();
	}

	public void Finish(bool crash)
	{
		gameObject.SetActive(true);

		CheckChallenge(crash);

		_finishAnimator.Play("Animate In");
		
		Invoke("CountScore", 1);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Keeps the coin label in step with the user's coins and punches it on every change after the
	/// first.
	/// </summary>
	private void Update()
	{
		if (Singleton<GameManager>.Instance.User.Coins != _coinsCurrent)
		{
			if(_coinsCurrent != 0)
			{
				iTween.PunchScale(_coinsAmount.gameObject, Vector3.one * 0.5f, 1);
			}

			_coinsCurrent = Singleton<GameManager>.Instance.User.Coins;
			_coinsAmount.text = Singleton<GameManager>.Instance.User.Coins.ToString();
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

		// About 50 steps for the count-up, but never fewer than 1 point per step.
		_countStep = Mathf.Max(1, _targetScore / 50);
	}

	private void CheckChallenge(bool crash)
	{
		// Defaults are no buttons and the lose icon; the branches below switch on what applies.
		_buttonContinue.SetActive(false);
		_buttonTryAgain.SetActive(false);

		var challenge = Singleton<GameManager>.Instance.Challenge.CurrentChallenge;

		_iconLose.SetActive(true);
		_iconWin.SetActive(false);

		if(challenge.State != "NEW")
		{
			// Without a stored value the count starts at 5, so the first attempt leaves 4, saved
			// under "Challenge-" plus the challenge ID.
			var lives = 5;

			var prefKey = "Challenge-" + Singleton<GameManager>.Instance.Challenge.CurrentChallenge.ID;

			if (Singleton<GameManager>.Instance.Stats.HasPlayerPref(prefKey))
				lives = Singleton<GameManager>.Instance.Stats.GetPlayerPrefInt(prefKey);

			lives--;

			Singleton<GameManager>.Instance.Stats.SetPlayerPref(prefKey, lives);

			// The attempt ends the challenge when the score strictly beats the challenge score or
			// the lives reach 0. A tied score therefore counts as not beaten, and the fifth
			// unsuccessful attempt ends the challenge as lost.
			if (Singleton<GameManager>.Instance.Stats.Score > Singleton<GameManager>.Instance.Challenge.CurrentChallenge.Score || lives <= 0)
			{
				Singleton<GameManager>.Instance.Challenge.SetScoreForChallenge(challenge, Singleton<GameManager>.Instance.Stats.Score);

				_buttonContinue.SetActive(true);

				if (Singleton<GameManager>.Instance.Stats.Score > challenge.Score)
				{
					_message.text = ScriptLocalization.Challenge.ScoreBeaten.ToUpper();

					_iconLose.SetActive(false);
					_iconWin.SetActive(true);
				}
				else
				{
					_message.text = ScriptLocalization.Challenge.ChallengeLost.ToUpper();
				}

				// Removing the count means a later attempt on this ID starts again from 5 lives.
				Singleton<GameManager>.Instance.Stats.ClearPlayerPref(prefKey);
			}
			else
			{
				_buttonTryAgain.SetActive(true);
				// The message shows the lives still left, and Try Again is offered.
				_message.text = string.Format(ScriptLocalization.Challenge.NotEnoughPoints, lives.ToString()).ToUpper();
			}
		}
		else
		{
			// A "NEW" challenge is set only by a run that finishes without a crash.
			if(crash)
			{
				_buttonTryAgain.SetActive(true);
				_message.text = ScriptLocalization.Challenge.MustFinish.ToUpper();
			}
			else
			{
				_iconLose.SetActive(false);
				_iconWin.SetActive(true);

				_buttonContinue.SetActive(true);

				_message.text = string.Empty;
			}
		}
	}

	public void Continue()
	{
		var challenge = Singleton<GameManager>.Instance.Challenge.CurrentChallenge;

		// A "NEW" challenge is created with this run's score, with ExitToMenu as the callback. Any
		// other state returns straight to the challenge screen.
		if (challenge.State == "NEW")
		{
			Singleton<GameManager>.Instance.Challenge.CreateChallenge(challenge, Singleton<GameManager>.Instance.Stats.Score, ExitToMenu);
		}
		else
		{
			Singleton<GameManager>.Instance.UI.Transition("Challenge");
		}
	}

	public void ExitToMenu()
	{
		Singleton<GameManager>.Instance.UI.Transition("Challenge");
	}
}
