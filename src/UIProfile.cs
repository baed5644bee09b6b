/*
 * Keeps the profile header showing the player's name, coins, gems, avatar and rank, refreshing it
 * from the user manager every three seconds. Logged-out users see placeholder values instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProfile : MonoBehaviour
{
    [SerializeField]
    private Text _textDisplayName;
    [SerializeField]
    private Text _textCoins;
    [SerializeField]
    private Text _textGems;
    [SerializeField]
    private Text _textRank;
    [SerializeField]
    private Image _avatar;
    
    void Update ()
    {
        // Starts the repeating refresh only if it is not already running, so it starts on the
        // first frame and again on a later frame if the invoke has been cancelled.
        if (!IsInvoking("UpdateProfile"))
        {
            InvokeRepeating("UpdateProfile", 0, 3);
        }
    }
	
    private void UpdateProfile()
    {
        if (Singleton<GameManager>.Instance.User.AuthState == UserManager.AuthenticationState.LoggedIn)
        {
            // A missing display name or avatar leaves the previous text or sprite in place.
            if (Singleton<GameManager>.Instance.User.DisplayName != null)
            {
                _textDisplayName.text = Singleton<GameManager>.Instance.User.DisplayName;
            }

            _textCoins.text = Singleton<GameManager>.Instance.User.Coins.ToString();
            _textGems.text = Singleton<GameManager>.Instance.User.Gems.ToString();

            if(Singleton<GameManager>.Instance.User.Avatar != null)
            {
                _avatar.sprite = Singleton<GameManager>.Instance.User.Avatar;
            }

            // The rank is one tier per 13 completed levels; example: 30 completed gives 2,
            // SemiPro.
            int rank = Mathf.FloorToInt(Singleton<GameManager>.Instance.User.LevelCompleted / 13f);

            if(rank == 0)
            {
                _textRank.text = I2.Loc.ScriptLocalization.Menu.Rookie.ToUpper();
            }

            if (rank == 1)
            {
                _textRank.text = I2.Loc.ScriptLocalization.Menu.Amateur.ToUpper();
            }

            if (rank == 2)
            {
                _textRank.text = I2.Loc.ScriptLocalization.Menu.SemiPro.ToUpper();
            }

            if (rank == 3)
            {
                _textRank.text = I2.Loc.ScriptLocalization.Menu.Professional.ToUpper();
            }

            // From 50 completed levels DriftMaster replaces the tier name, which also covers 52
            // and above, where the tier index would be 4 and match none of the checks.
            if(Singleton<GameManager>.Instance.User.LevelCompleted >= 50)
            {
                _textRank.text = I2.Loc.ScriptLocalization.Menu.DriftMaster.ToUpper();
            }
        }
        else
        {
            // Gems and the avatar are left as they were when logged out.
            _textDisplayName.text = "Player";
            _textRank.text = I2.Loc.ScriptLocalization.Menu.Rookie.ToUpper();
            _textCoins.text = "0";
        }
    }
}
