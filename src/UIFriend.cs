/*
 * Fills one friend row with the upper-cased name and a picture. Friends with an "FB" external ID
 * get their Facebook profile picture, downloaded and polled in Update; the others get a random
 * avatar. CreateChallenge sends the friend to the parent UIChallengeManager.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIFriend : MonoBehaviour
{
    [SerializeField] private Text _name;
    [SerializeField] private Text _platform;
    [SerializeField] private Image _displayPicture;

    private Player _friend;
    private UIChallengeManager _challengeManager;
    private WWW _www;

    // Use this for initialization
    void Start()
    {
        _challengeManager = GetComponentInParent<UIChallengeManager>();
    }

    public void SetFriend(Player friend)
    {
        _name.text = friend.DisplayName.ToUpper();
        _friend = friend;

        if (friend.ExternalIds.ContainsKey("FB"))
        {
            _www = new WWW("http://graph.facebook.com/" + friend.ExternalIds.GetString("FB") + "/picture?width=200&height=200");
        }
        else
        {
            // Ordering by a new Guid shuffles the avatars; FirstOrDefault gives null when there
            // are none.
            _displayPicture.sprite = GameManager.Instance.Resources.Avatars.OrderBy(x => System.Guid.NewGuid()).FirstOrDefault();
        }
    }

    public void CreateChallenge()
    {
        if (_friend != null)
        {
            _challengeManager.ChallengeFriend(_friend);
        }
    }

    private void Update()
    {
        // Waits for the download and sets the sprite only once; the rect covers the whole picture
        // whatever size arrived.
        if (_www != null && _www.isDone && _displayPicture.sprite == null)
        {
            Texture2D texture = _www.texture;
            _displayPicture.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0f, 0f));
            // Dropping the request stops further polling.
            _www = null;
        }
    }
}
