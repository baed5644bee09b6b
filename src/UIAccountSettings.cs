/*
 * Runs the account panel, which is shown and hidden through a CanvasGroup instead of being enabled
 * or disabled. It opens on Awake when another screen has left the UI action "Profile", and Update
 * closes it once the user is logged out. SetButtons refreshes the display name and the link or
 * unlink labels from the user's ExternalIDs. It is also passed as the callback to the user's link
 * and unlink calls, so the labels follow each change. Unlinking and account deletion go through
 * confirmation dialogs, and _actionPlatform carries the chosen platform from LinkPlatform to the
 * dialog's UnlinkPlatform callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAccountSettings : MonoBehaviour
{
    //Display name input variables
    [SerializeField] private InputField _inputDisplayName;

    [SerializeField] private Text _linkFBText;
    [SerializeField] private Text _linkGYText;
    [SerializeField] private Text _linkGCText;
    [SerializeField] private GameObject _buttonGY;
    [SerializeField] private GameObject _buttonGC;
    [SerializeField] private Color _colorLink;
    [SerializeField] private Color _colorUnlink;
    [SerializeField] private CanvasGroup _canvasGroup;

    /// <summary>
    /// Platform picked for unlinking, kept until the confirmation dialog calls UnlinkPlatform;
    /// while it is still Device, UnlinkPlatform does nothing.
    /// </summary>
    private Enums.LoginPlatform _actionPlatform = Enums.LoginPlatform.Device;

    private void Awake()
    {
        // UIChallengeManager.ConnectFB sets this action before going to the menu; clearing it
        // means the request opens the panel only once.
        if (GameManager.Instance.UI.Action == "Profile")
        {
            SetActive(true);
            GameManager.Instance.UI.Action = string.Empty;
        }
    }

    private void Update()
    {
        // Checking interactable limits this to an open panel, so SetActive(false) runs once after
        // logout rather than every frame.
        if (_canvasGroup.interactable == true && GameManager.Instance.User.AuthState == UserManager.AuthenticationState.LoggedOut)
        {
            SetActive(false);
        }
    }

    /// <summary>
    /// The bool signature matches the callback the user's LinkPlatform and UnlinkPlatform take, and
    /// the default lets SetActive call it with no argument.
    /// </summary>
    private void SetButtons(bool success = true)
    {
        if (GameManager.Instance.User.AuthState != UserManager.AuthenticationState.LoggedIn)
        {
            SetActive(false);
        }

        _inputDisplayName.text = GameManager.Instance.User.DisplayName;

        // The Game Center button is hidden and the Google Play button shown on every refresh.
        _buttonGC.SetActive(false);
        _buttonGY.SetActive(true);

        // For each platform, a key in ExternalIDs gives the upper-cased unlink text in
        // _colorUnlink, otherwise the link text in _colorLink, with the platform name formatted
        // into the localized pattern.
        if (GameManager.Instance.User.ExternalIDs.ContainsKey(Enums.LoginPlatform.Facebook) == true)
        {
            _linkFBText.text = string.Format(I2.Loc.ScriptLocalization.Menu.UnlinkPlatform, "Facebook").ToUpper();
            _linkFBText.color = _colorUnlink;
        }
        else
        {
            _linkFBText.text = string.Format(I2.Loc.ScriptLocalization.Menu.LinkPlatform, "Facebook").ToUpper();
            _linkFBText.color = _colorLink;
        }

        if (GameManager.Instance.User.ExternalIDs.ContainsKey(Enums.LoginPlatform.GooglePlay) == true)
        {
            _linkGYText.text = string.Format(I2.Loc.ScriptLocalization.Menu.UnlinkPlatform, "Google Play").ToUpper();
            _linkGYText.color = _colorUnlink;
        }
        else
        {
            _linkGYText.text = string.Format(I2.Loc.ScriptLocalization.Menu.LinkPlatform, "Google Play").ToUpper();
            _linkGYText.color = _colorLink;
        }

        if (GameManager.Instance.User.ExternalIDs.ContainsKey(Enums.LoginPlatform.GameCenter))
        {
            _linkGCText.text = string.Format(I2.Loc.ScriptLocalization.Menu.UnlinkPlatform, "Game Center").ToUpper();
            _linkGCText.color = _colorUnlink;
        }
        else
        {
            _linkGCText.text = string.Format(I2.Loc.ScriptLocalization.Menu.LinkPlatform, "Game Center").ToUpper();
            _linkGCText.color = _colorLink;
        }
    }

    public void Close()
    {
        SetActive(false);
    }

    //Set our display name
    public void SetDisplayName(InputField inputField)
    {
        GameManager.Instance.User.SetDisplayName(inputField.text);
        Close();
    }

    //Called when log out button is pressed
    public void LogOut()
    {
        GameManager.Instance.User.LogOut();

        //Close the panel
        Close();
    }

    public void LinkPlatform(string platformString)
    {
        Enums.LoginPlatform platform = UserManager.StringToPlatform(platformString);

        // Unlinking needs more than one linked ID, so with only Facebook linked (Count 1) the
        // error dialog shows instead; a platform not yet linked is linked directly.
        if (GameManager.Instance.User.ExternalIDs.ContainsKey(platform) == true)
        {
            if (GameManager.Instance.User.ExternalIDs.Count > 1)
            {
                _actionPlatform = platform;
                GameManager.Instance.UI.ShowDialog(I2.Loc.ScriptLocalization.Menu.Dialog_UnlinkPlatform, true, UnlinkPlatform);
            }
            else
            {
                GameManager.Instance.UI.ShowDialog(I2.Loc.ScriptLocalization.Menu.Dialog_UnlinkPlatformError);
            }
        }
        else
        {
            GameManager.Instance.User.LinkPlatform(platform, SetButtons);
        }
    }

    public void UnlinkPlatform()
    {
        if (_actionPlatform != Enums.LoginPlatform.Device)
        {
            GameManager.Instance.User.UnlinkPlatform(_actionPlatform, SetButtons);
        }
    }

    public void SetActive(bool value)
    {
        if (value == true)
        {
            // Labels are rebuilt before the panel becomes visible, so it never shows stale link
            // states.
            SetButtons();
        }

        _canvasGroup.alpha = value ? 1 : 0;
        _canvasGroup.blocksRaycasts = value;
        _canvasGroup.interactable = value;
    }

    public void DeleteAccount()
    {
        Debug.Log("Delete Account Step 1");
        // Deletion takes two confirmations: this dialog's OK opens the second, and only that one's
        // OK calls the user's DeleteAccount.
        GameManager.Instance.UI.ShowDialog(I2.Loc.ScriptLocalization.Menu.Dialog_DeleteAccountA, true, ConfirmDeleteAccount);
    }

    void ConfirmDeleteAccount()
    {
        GameManager.Instance.UI.ShowDialog(I2.Loc.ScriptLocalization.Menu.Dialog_DeleteAccountB, true, GameManager.Instance.User.DeleteAccount);
    }
}
