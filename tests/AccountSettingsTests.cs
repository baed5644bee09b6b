/*
 * Drives the account settings panel through its public methods while GSBackend's fields set up and
 * record the account. Open builds the panel from JSON in the Menu scene and lets a pending
 * "Profile" action open it; it must run before Shown or Label, which read the _panel it stores.
 * The tests then link and unlink platforms, set the display name, log out and delete the account.
 * Each is checked through the panel's CanvasGroup and labels, the backend state, the prompt texts
 * Confirm returns and the messages Sent reports.
 */
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AccountSettingsTests : GameTest
{
    /// <summary>
    /// The panel starts hidden, with its CanvasGroup transparent and taking no input, so Shown is
    /// false until the settings open it. _linkGYText and _buttonGY both name the child GY, and the
    /// GC fields both name GC.
    /// </summary>
    private const string Panel = "{\"name\": \"Account\", \"components\": [{\"type\": \"CanvasGroup\", \"alpha\": 0, \"interactable\": false, \"blocksRaycasts\": false}, {\"type\": \"UIAccountSettings\", \"_inputDisplayName\": \"Name\", \"_linkFBText\": \"FB\", \"_linkGYText\": \"GY\", \"_linkGCText\": \"GC\", \"_buttonGY\": \"GY\", \"_buttonGC\": \"GC\", \"_canvasGroup\": \"\"}], \"children\": [{\"name\": \"Name\", \"components\": [{\"type\": \"InputField\"}]}, {\"name\": \"FB\", \"components\": [{\"type\": \"Text\"}]}, {\"name\": \"GY\", \"components\": [{\"type\": \"Text\"}]}, {\"name\": \"GC\", \"components\": [{\"type\": \"Text\"}]}]}";

    private GameObject _panel;

    /// <summary>
    /// The Menu builder is registered before StartGame so that loading Menu builds the panel, the
    /// "Profile" action is set only after LogIn, and the Frame lets the load finish so _panel is
    /// filled before it is read.
    /// </summary>
    private UIAccountSettings Open()
    {
        Engine.Scene("Menu", () => _panel = Engine.Build(Panel));
        StartGame();
        LogIn();
        GameManager.Instance.UI.Action = "Profile";
        SceneManager.LoadScene("Menu");
        Engine.Frame();
        return _panel.GetComponent<UIAccountSettings>();
    }

    private bool Shown => _panel.GetComponent<CanvasGroup>().interactable;

    private string Label(string name) => _panel.transform.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// With Facebook as the only link, a second tap is refused and the id stays; once Google Play
    /// is also linked, unlinking Facebook takes two prompts and leaves only GY.
    /// </summary>
    [Fact]
    public void LinksAndUnlinksWhileAnotherLogInIsLeft()
    {
        // Seeds a stored name, flagged as set in the script data, which the input field must show
        // on open.
        GSBackend.DisplayName = "Drifter";
        GSBackend.ScriptData["DisplayNameSet"] = true;
        UIAccountSettings settings = Open();
        Assert.True(Shown);
        // Opening the panel consumes the pending action.
        Assert.Equal("", GameManager.Instance.UI.Action);
        Assert.Equal("Drifter", _panel.GetComponentInChildren<InputField>().text);
        Assert.Equal(new[] { "LINK FACEBOOK", "LINK GOOGLE PLAY" }, new[] { Label("FB"), Label("GY") });

        // On an unlinked platform LinkPlatform links at once, with no prompt, and the label flips
        // to UNLINK.
        settings.LinkPlatform("FB");
        Assert.Equal("UNLINK FACEBOOK", Label("FB"));
        settings.LinkPlatform("FB");
        Assert.Equal("Link another account before unlinking this one", Confirm());
        Assert.True(GSBackend.ExternalIds.ContainsKey("FB"));

        settings.LinkPlatform("GY");
        Assert.Equal("UNLINK GOOGLE PLAY", Label("GY"));
        settings.LinkPlatform("FB");
        Assert.Equal("Unlink this account?", Confirm());
        Assert.Equal("Account unlinked", Confirm());
        Assert.Equal("LINK FACEBOOK", Label("FB"));
        Assert.Equal(new[] { "GY" }, GSBackend.ExternalIds.Keys);
    }

    [Fact]
    public void SetsTheNameLogsOutAndDeletesAfterTwoDialogs()
    {
        UIAccountSettings settings = Open();
        InputField name = _panel.GetComponentInChildren<InputField>();
        // A name the server refuses (here, for a lapsed session) is not kept.
        name.text = "Refused";
        // With Authenticated false the name request fails, and the user's name must stay as it
        // was; a successful set closes the panel.
        GSBackend.Authenticated = false;
        settings.SetDisplayName(name);
        GSBackend.Authenticated = true;
        Assert.NotEqual("Refused", GameManager.Instance.User.DisplayName);
        name.text = "Racer";
        settings.SetDisplayName(name);
        Assert.Equal("Racer", GSBackend.DisplayName);
        Assert.False(Shown);

        // SetDisplayName closed the panel, so it is reopened before LogOut.
        settings.SetActive(true);
        settings.LogOut();
        // A frame runs before the checks so LogOut can finish; logging out also drops the saved
        // login platform.
        Engine.Frame();
        Assert.False(Shown);
        Assert.Equal(UserManager.AuthenticationState.LoggedOut, GameManager.Instance.User.AuthState);
        Assert.False(PlayerPrefs.HasKey("LastLoginPlatform"));

        // Logging in again brings back the name from the backend, as logging out keeps the
        // account.
        LogIn();
        Assert.Equal("Racer", GameManager.Instance.User.DisplayName);
        settings.SetActive(true);
        settings.DeleteAccount();
        Assert.Equal("Delete your account and all progress?", Confirm());
        // Nothing is sent after the first prompt; Delete_Account goes only with the second, then
        // the user is logged out and a new login has no name.
        Assert.Empty(Sent("Delete_Account"));
        Assert.Equal("This cannot be undone. Delete now?", Confirm());
        Assert.Single(Sent("Delete_Account"));
        Assert.Equal(UserManager.AuthenticationState.LoggedOut, GameManager.Instance.User.AuthState);
        Assert.False(Shown);
        LogIn();
        Assert.Null(GameManager.Instance.User.DisplayName);
    }
}
