/*
 * Shows one row of the challenge list for the challenge handed in by SetChallenge. Update rewrites
 * the status, action text, score and opponent name every frame from the challenge's state.
 * IsMyTurn decides whether the user can play now. PlayChallenge acts on the same three cases as
 * the text: claiming the reward of a completed challenge, starting play through
 * UIChallengeManager, or asking to forfeit.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChallenge : MonoBehaviour
{
    [SerializeField] private Text _textVersus;
    [SerializeField] private Text _textScore;
    [SerializeField] private Text _textStatus;
    [SerializeField] private Text _textMessage;

    private Challenge _challenge;
    private UIChallengeManager _challengeManager;
    private Animator _animator;

    private void Start()
    {
        _challengeManager = GetComponentInParent<UIChallengeManager>();
        _animator = GetComponent<Animator>();
    }

    public void SetChallenge(Challenge challenge)
    {
        _challenge = challenge;
    }

    private void Update()
    {
        // Rows are instantiated before SetChallenge is called, and the new-challenge row never
        // gets one, so there is nothing to show then.
        if (_challenge == null)
        {
            return;
        }

        if (_challenge.State == "COMPLETE")
        {
            // Only the winner's ID is compared, so any user other than the winner sees the lost
            // state.
            if (GameManager.Instance.User.ID == _challenge.Winner.ID)
            {
                _textStatus.text = I2.Loc.ScriptLocalization.Challenge.YouWon.ToUpper();
                _textMessage.text = I2.Loc.ScriptLocalization.Challenge.ClaimReward.ToUpper();
            }
            else
            {
                _textStatus.text = I2.Loc.ScriptLocalization.Challenge.YouLost.ToUpper();
                _textMessage.text = I2.Loc.ScriptLocalization.Challenge.DismissChallenge.ToUpper();
            }
        }
        else if (IsMyTurn())
        {
            _textStatus.text = I2.Loc.ScriptLocalization.Challenge.YourTurn.ToUpper();
            _textMessage.text = I2.Loc.ScriptLocalization.Challenge.PlayChallenge.ToUpper();
        }
        else
        {
            _textStatus.text = I2.Loc.ScriptLocalization.Challenge.Waiting.ToUpper();
            _textMessage.text = I2.Loc.ScriptLocalization.Challenge.ForfeitChallenge.ToUpper();
        }

        _textScore.text = _challenge.Score.ToString();
        // Shows the other player's name: the challenger sees the challengee and everyone else sees
        // the challenger.
        _textVersus.text = GameManager.Instance.User.ID == _challenge.Challenger.ID ? I2.Loc.ScriptLocalization.Challenge.Vs + " " + _challenge.Challengee.DisplayName : I2.Loc.ScriptLocalization.Challenge.Vs + " " + _challenge.Challenger.DisplayName;
    }

    public void PlayChallenge()
    {
        if (_challenge.State == "COMPLETE")
        {
            // A second tap while the claim is pending would claim the reward twice.
            if (IsInvoking("ClaimReward"))
            {
                return;
            }

            _animator.SetTrigger("ChallengeReward");
            // The 0.5 s delay lets the reward animation begin before the coins are added and the
            // challenge is removed.
            Invoke("ClaimReward", 0.5f);
        }
        else if (IsMyTurn() == true)
        {
            _challengeManager.PlayChallenge(_challenge);
        }
        else
        {
            GameManager.Instance.UI.ShowDialog(I2.Loc.ScriptLocalization.Menu.Dialog_AreYouSure, true, ForfeitChallenge);
        }
    }

    void ClaimReward()
    {
        // Adds 5 coins with CheckUnlock as the callback, then removes the challenge and rebuilds
        // the list through GetChallenges.
        GameManager.Instance.User.AddCoins(5, GameManager.Instance.User.CheckUnlock);
        GameManager.Instance.Challenge.RemoveChallenge(_challenge, _challengeManager.GetChallenges);
    }

    void ForfeitChallenge()
    {
        _challengeManager.ForfeitChallenge(_challenge);
    }

    /// <summary>
    /// Used by the new-challenge row to move the parent swipe panel to its next tab.
    /// </summary>
    public void CreateChallenge()
    {
        GetComponentInParent<UISwipePanel>().TabNext();
    }

    private bool IsMyTurn()
    {
        // A challenge still in "ISSUED" state counts as the challengee's turn even when NextPlayer
        // names someone else.
        bool myTurn = _challenge.NextPlayer == GameManager.Instance.User.ID;

        if (_challenge.State == "ISSUED" && _challenge.Challengee.ID == GameManager.Instance.User.ID)
        {
            myTurn = true;
        }

        return myTurn;
    }
}
