/*
 * Runs the challenge screen: the list of challenges, the friends list, the coin counter and the
 * popup that sets up a new challenge. Awake loads both lists and subscribes to ChallengesUpdated,
 * and OnDestroy unsubscribes. Each list is rebuilt by destroying its rows and asking the game
 * manager for fresh data, whose callback (UpdateChallenges or UpdateFriends) instantiates new
 * rows. A friend row calls ChallengeFriend to open the popup, whose arrows cycle the difficulty
 * and environment. StartChallenge then builds a challenge with a procedural track and switches to
 * the game scene. Challenge rows call back into PlayChallenge and ForfeitChallenge.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIChallengeManager : MonoBehaviour
{
    [SerializeField] private Transform _challengeContainer;
    [SerializeField] private Transform _friendsContainer;

    [SerializeField] private GameObject _challengePrefab;
    [SerializeField] private GameObject _friendPrefab;
    [SerializeField] private GameObject _newChallengePrefab;

    [SerializeField] private GameObject _challengePopup;
    [SerializeField] private Transform _friendConnectFB;
    [SerializeField] private Transform _friendInviteFB;

    [SerializeField] private Text _coinsAmount;

    /// <summary>
    /// Coin count last shown; Update compares it with the user's coins each frame to detect a
    /// change.
    /// </summary>
    private float _coinsCurrent;

    private List<Challenge> _challenges;

    [SerializeField] private Slider _sliderLength;
    [SerializeField] private Text _labelDifficulty;
    [SerializeField] private Text _labelEnvironment;

    private Player _selectedFriend;

    /// <summary>
    /// Both selections start at their enums' default values until the arrow buttons change them.
    /// </summary>
    private Enums.Difficulty _difficulty;
    private Enums.Environment _environment;

    /// <summary>
    /// These arrays set the order that the Next and Previous buttons cycle through.
    /// </summary>
    private Enums.Difficulty[] _difficulties = new Enums.Difficulty[]{ Enums.Difficulty.Rookie, Enums.Difficulty.Amateur, Enums.Difficulty.SemiPro, Enums.Difficulty.Professional };
    private Enums.Environment[] _environments = new Enums.Environment[]{ Enums.Environment.City, Enums.Environment.Desert, Enums.Environment.Asia };

    void Awake()
    {
        GetChallenges();
        GetFriends();

        GameManager.Instance.Challenge.ChallengesUpdated += ChallengesUpdated;

        _coinsCurrent = GameManager.Instance.User.Coins;
        _coinsAmount.text = GameManager.Instance.User.Coins.ToString();
    }

    private void OnDestroy()
    {
        // Guards against the manager or its Challenge service being gone already when this object
        // is destroyed.
        if (GameManager.Instance != null && GameManager.Instance.Challenge != null)
        {
            GameManager.Instance.Challenge.ChallengesUpdated -= ChallengesUpdated;
        }
    }

    void Update()
    {
        if (GameManager.Instance.User.Coins != _coinsCurrent)
        {
            // No punch animation when the shown value was 0; the text is still updated.
            if (_coinsCurrent != 0)
            {
                iTween.PunchScale(_coinsAmount.gameObject, Vector3.one * 0.5f, 1f);
            }

            _coinsCurrent = GameManager.Instance.User.Coins;
            _coinsAmount.text = GameManager.Instance.User.Coins.ToString();
        }
    }

    void ChallengesUpdated(object sender, System.EventArgs e)
    {
        GetChallenges();
    }

    public void ChallengeFriend(Player friend)
    {
        _selectedFriend = friend;
        _challengePopup.SetActive(true);
    }

    public void StartChallenge()
    {
        Challenge challenge = new Challenge(_difficulty, _environment);
        // The slider value is truncated to an int for the track length, and the generated track is
        // copied to a list stored on the challenge.
        ProceduralLevel proceduralLevel = ScriptableObject.CreateInstance<ProceduralLevel>().CreateProceduralLevel(_difficulty, (int)_sliderLength.value);
        challenge.Level = proceduralLevel.Track.ToList();
        challenge.Challengee = _selectedFriend;

        Debug.Log("Creating challenge with a length of " + (int)_sliderLength.value);

        GameManager.Instance.Challenge.CurrentChallenge = challenge;
        GameManager.Instance.Level.CurrentEnvironment = challenge.Environment;
        GameManager.Instance.Level.CurrentLevel = -10;

        GameManager.Instance.UI.Transition("Game");
    }
    
    public void PlayChallenge(Challenge challenge)
    {
        // Same scene setup as the end of StartChallenge, applied to an existing challenge.
        GameManager.Instance.Challenge.CurrentChallenge = challenge;
        GameManager.Instance.Level.CurrentEnvironment = challenge.Environment;
        GameManager.Instance.Level.CurrentLevel = -10;

        GameManager.Instance.UI.Transition("Game");
    }

    public void ForfeitChallenge(Challenge challenge)
    {
        GameManager.Instance.Challenge.ForfeitChallenge(challenge, GetChallenges);
    }

    public void GetChallenges()
    {
        // Destroy takes effect at the end of the frame, so removing children while iterating is
        // allowed; this also removes the new-challenge row, which UpdateChallenges adds again.
        foreach (Transform child in _challengeContainer)
        {
            Destroy(child.gameObject);
        }

        GameManager.Instance.Challenge.GetChallenges(UpdateChallenges);
    }

    public void GetFriends()
    {
        _friendConnectFB.gameObject.SetActive(false);
        _friendInviteFB.gameObject.SetActive(false);

        // The two Facebook rows are kept but hidden; only friend rows are destroyed.
        foreach (Transform child in _friendsContainer)
        {
            if (child != _friendConnectFB && child != _friendInviteFB)
            {
                Destroy(child.gameObject);
            }
        }

        GameManager.Instance.User.GetFriends(UpdateFriends);
    }

    void UpdateChallenges(List<Challenge> challenges)
    {
        _challenges = challenges;

        foreach (var challenge in _challenges)
        {
            GameObject instance = Instantiate(_challengePrefab, _challengeContainer);
            instance.GetComponent<UIChallenge>().SetChallenge(challenge);
        }

        // Added after every challenge row, so the new-challenge row is always last.
        Instantiate(_newChallengePrefab, _challengeContainer);
    }

    void UpdateFriends(List<Player> players)
    {
        // Any friends, or none with Facebook linked, shows the invite row; no friends and no
        // Facebook link shows the connect row instead.
        if (players.Count() > 0)
        {
            _friendInviteFB.gameObject.SetActive(true);
        }
        else
        {
            if (GameManager.Instance.User.ExternalIDs.ContainsKey(Enums.LoginPlatform.Facebook))
            {
                _friendInviteFB.gameObject.SetActive(true);
            }
            else
            {
                _friendConnectFB.gameObject.SetActive(true);
            }
        }

        foreach (var player in players)
        {
            GameObject instance = Instantiate(_friendPrefab, _friendsContainer);
            instance.GetComponent<UIFriend>().SetFriend(player);
        }

        // Moves the invite row after the friend rows just created.
        _friendInviteFB.SetAsLastSibling();
    }

    public void ExitToMenu()
    {
        GameManager.Instance.UI.Transition("Menu");
    }
    
    public void NextDifficulty()
    {
        // Wraps at both ends: Next from Professional (index 3) gives 4, which resets to 0
        // (Rookie). A value missing from the array gives IndexOf -1, so Next lands on Rookie.
        int index = System.Array.IndexOf(_difficulties, _difficulty);
        index += 1;
        if (index >= _difficulties.Length)
        {
            index = 0;
        }
        _difficulty = _difficulties[index];
        // The label is the localized term "Menu/" plus the enum name, upper-cased.
        _labelDifficulty.text = I2.Loc.LocalizationManager.GetTermTranslation("Menu/" + _difficulty.ToString()).ToUpper();
    }

    public void PreviousDifficulty()
    {
        int index = System.Array.IndexOf(_difficulties, _difficulty);
        index -= 1;
        if (index < 0)
        {
            index = _difficulties.Length - 1;
        }
        _difficulty = _difficulties[index];
        _labelDifficulty.text = I2.Loc.LocalizationManager.GetTermTranslation("Menu/" + _difficulty.ToString()).ToUpper();
    }

    public void NextEnvironment()
    {
        // Same wrapping as the difficulty cycle, with labels from the "Challenge/" terms.
        int index = System.Array.IndexOf(_environments, _environment);
        index += 1;
        if (index >= _environments.Length)
        {
            index = 0;
        }
        _environment = _environments[index];
        _labelEnvironment.text = I2.Loc.LocalizationManager.GetTermTranslation("Challenge/" + _environment.ToString()).ToUpper();
    }

    public void PreviousEnvironment()
    {
        int index = System.Array.IndexOf(_environments, _environment);
        index -= 1;
        if (index < 0)
        {
            index = _environments.Length - 1;
        }
        _environment = _environments[index];
        _labelEnvironment.text = I2.Loc.LocalizationManager.GetTermTranslation("Challenge/" + _environment.ToString()).ToUpper();
    }

    public void ConnectFB()
    {
        // UIAccountSettings reads this action in Awake after the menu loads and opens its panel
        // for linking.
        GameManager.Instance.UI.Action = "Profile";
        GameManager.Instance.UI.Transition("Menu");
    }

    public void InviteFB()
    {
        // A feed share with no result callback, so its outcome is not acted on here.
        Facebook.Unity.FB.FeedShare
        (
            string.Empty,
            new System.Uri("http://www.carshare.example/get/"),
            "Play Drifty for free on iOS & Android!",
            "Drifty",
            "Play Drifty for free on iOS & Android!",
            new System.Uri("http://www.carshare.example/get/Get-Drifty.png"),
            string.Empty
        );
    }
}
