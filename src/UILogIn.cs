/*
 * Overlays the login flow on the screen and follows the user manager's authentication state every
 * frame. Logged out shows the login menu, logging in shows a progress menu, and logged in without
 * a display name shows the name prompt; once a name exists the overlay hides. A login button first
 * records which platform was chosen, then asks for consent in a dialog whose confirm callback
 * starts the login. Display names are checked locally before they are sent on.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using GameAnalyticsSDK;

public class UILogIn : MonoBehaviour
{
    [SerializeField]
    private GameObject _menuLogin;
    [SerializeField]
    private GameObject _menuLoggingIn;
    [SerializeField]
    private GameObject _menuDisplayName;
    [SerializeField]
    private GameObject _buttonGY;
    [SerializeField]
    private GameObject _buttonGC;

    private CanvasGroup _canvasGroup;
    private bool _hidden = true;

    private Enums.LoginPlatform _platform = Enums.LoginPlatform.Device;

    private void Awake()
    {
        // Needs a CanvasGroup on the same object, because Show and Hide work by switching its
        // alpha, interactivity and raycast blocking.
        _canvasGroup = GetComponent<CanvasGroup>();
        Hide();

        // The GameCenter button is always turned off here.
        _buttonGC.SetActive(false);
    }

    private void Update()
    {
        // A fully set-up user hides the overlay and skips the menu checks below.
        if(Singleton<GameManager>.Instance.User.AuthState == UserManager.AuthenticationState.LoggedIn && Singleton<GameManager>.Instance.User.DisplayName != null)
        {
            if(!_hidden)
            {
                Hide();
            }

            return;
        }

        // Each check also tests whether its menu is already active, so SetMenu and the analytics
        // event run once per state change rather than every frame.
        if (Singleton<GameManager>.Instance.User.AuthState == UserManager.AuthenticationState.LoggedOut && !_menuLogin.activeSelf)
        {
            SetMenu(_menuLogin);
        }

        if(Singleton<GameManager>.Instance.User.AuthState == UserManager.AuthenticationState.LoggingIn && !_menuLoggingIn.activeSelf)
        {
            SetMenu(_menuLoggingIn);
        }

        if(Singleton<GameManager>.Instance.User.AuthState == UserManager.AuthenticationState.LoggedIn && !_menuDisplayName.activeSelf && Singleton<GameManager>.Instance.User.DisplayName == null)
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "User", "Display Name Popup");
            SetMenu(_menuDisplayName);
        }
    }

    /// <summary>
    /// Turns off all three menus and turns on the given one; passing null only clears them and
    /// leaves the overlay hidden or shown as it was.
    /// </summary>
    public void SetMenu(GameObject menu)
    {
        _menuDisplayName.SetActive(false);
        _menuLoggingIn.SetActive(false);
        _menuLogin.SetActive(false);

        if(menu != null)
        {
            menu.SetActive(true);
            Show();
        }
    }

    public void Show()
    {
        _canvasGroup.alpha = 1;
        _canvasGroup.interactable = true;
        _canvasGroup.blocksRaycasts = true;
        _hidden = false;
    }

    public void Hide()
    {
        SetMenu(null);
        _canvasGroup.alpha = 0;
        _canvasGroup.interactable = false;
        _canvasGroup.blocksRaycasts = false;
        _hidden = true;
    }

    /// <summary>
    /// Platform strings that match none of the four names fall back to Device.
    /// </summary>
    public void LogIn(string platformString)
    {
        _platform = Enums.LoginPlatform.Device;

        if (platformString == "Facebook")
        {
            _platform = Enums.LoginPlatform.Facebook;
        }

        if (platformString == "Device")
        {
            _platform = Enums.LoginPlatform.Device;
        }

        if (platformString == "GooglePlay")
        {
            _platform = Enums.LoginPlatform.GooglePlay;
        }

        if (platformString == "GameCenter")
        {
            _platform = Enums.LoginPlatform.GameCenter;
        }

        // The login only starts if the consent dialog calls back DoLogin, which reads the stored
        // _platform.
        Singleton<GameManager>.Instance.UI.ShowDialog(ScriptLocalization.Menu.Consent_Gamedata, true, DoLogin);
    }

    private void DoLogin()
    {
        Singleton<GameManager>.Instance.User.LogIn(_platform, false);
    }

    public void SetDisplayName(InputField inputField)
    {
        // Names shorter than three characters, or exactly three spaces, are rejected with a
        // dialog.
        if(inputField.text.Length < 3 || inputField.text == "   ")
        {
            Singleton<GameManager>.Instance.UI.ShowDialog(ScriptLocalization.Menu.Dialog_NameTooShort);
        }
        else if(inputField.text.ToLower() == "player")
        {
            Singleton<GameManager>.Instance.UI.ShowDialog(ScriptLocalization.Menu.Dialog_ChooseDisplayName);
        }
        else
        {
            Singleton<GameManager>.Instance.User.SetDisplayName(inputField.text);
        }
    }
}
