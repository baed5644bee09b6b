using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays one leaderboard row. The local player's row gets white text and the user's avatar.
/// Other rows get their original colours, a random placeholder avatar, and, when an ID is present,
/// a 100×100 profile picture that Update swaps in once the download finishes.
/// </summary>
public class UILeaderboardEntry : MonoBehaviour
{
    [SerializeField]
    private Text _playerName;

    [SerializeField]
    private Text _playerRank;

    [SerializeField]
    private Text _playerScore;

    [SerializeField]
    private Image _displayPicture;

    private Color _colorName;
    private Color _colorRank;
    private Color _colorScore;

    private WWW _www;

    private void Awake()
    {
        // The inspector colours are saved so a reused row can go back from white to them.
        _colorName = _playerName.color;
        _colorRank = _playerRank.color;
        _colorScore = _playerScore.color;
    }

    public void SetData(LeaderboardEntry entry)
    {
        // A reused row drops the previous entry's pending picture.
        _www = null;

        if (entry.Name != null)
        {
            _playerName.text = entry.Name.ToUpper();
        }

        if (_playerRank != null)
        {
            _playerRank.text = entry.Rank.ToString();
        }

        if (_playerScore != null)
        {
            _playerScore.text = entry.Score.ToString();
        }

        if (entry.IsMe)
        {
            if (_playerName != null)
            {
                _playerName.color = Color.white;
            }

            if (_playerRank != null)
            {
                _playerRank.color = Color.white;
            }

            if (_playerScore != null)
            {
                _playerScore.color = Color.white;
            }

            if (_displayPicture != null)
            {
                _displayPicture.sprite = GameManager.Instance.User.Avatar;
            }
        }
        else
        {
            if (_playerName != null)
            {
                _playerName.color = _colorName;
            }

            if (_playerRank != null)
            {
                _playerRank.color = _colorRank;
            }

            if (_playerScore != null)
            {
                _playerScore.color = _colorScore;
            }

            // A download starts only when an ID is present; otherwise the placeholder avatar
            // remains.
            if (entry.FacebookID != null)
            {
                _www = new WWW("http://graph.facebook.com/" + entry.FacebookID + "/picture?width=100&height=100");
            }

            if (_displayPicture != null)
            {
                // Ordering by fresh GUIDs picks one avatar at random. An empty list gives a null
                // sprite.
                _displayPicture.sprite = GameManager.Instance.Resources.Avatars.OrderBy(x => System.Guid.NewGuid()).FirstOrDefault();
            }
        }
    }

    private void Update()
    {
        // The request is polled each frame and cleared after one attempt, whether or not the
        // sprite could be made.
        if (_www != null && _www.isDone)
        {
            try
            {
                if (_displayPicture != null)
                {
                    // The sprite uses a fixed 100×100 rect with a bottom-left pivot. A failure is
                    // caught and logged, and the placeholder stays.
                    _displayPicture.sprite = Sprite.Create(_www.texture, new Rect(0, 0, 100, 100), new Vector2(0, 0));
                }
            }
            catch
            {
                Debug.Log("Could not create sprite for leaderboard entry");
            }

            _www = null;
        }
    }
}
