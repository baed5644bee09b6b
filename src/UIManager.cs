using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene transitions, notifications and dialogs, and what the next scene should show on arrival.
/// </summary>
public class UIManager : Manager, ISceneLoaded
{
    public UIHUD HUD;

    public Enums.UnlockType UnlockType;
    public Enums.UnlockPath UnlockPath;

    /// <summary>
    /// The scene the last transition left, where the Unlock scene's PreviousScene path goes back to.
    /// </summary>
    public string PreviousScene;

    /// <summary>
    /// A panel to open on arrival in the next scene, e.g. "Profile" or "Settings"; the panel clears it.
    /// </summary>
    public string Action = string.Empty;

    /// <summary>
    /// True when the safe area is smaller than the screen, as on screens with a cutout.
    /// </summary>
    public bool HasNotch
    {
        get { return Screen.safeArea.width < Screen.width || Screen.safeArea.height < Screen.height; }
    }

    public void OnSceneLoaded()
    {
        HUD = UnityEngine.Object.FindObjectOfType<UIHUD>();
    }

    /// <summary>
    /// When a transition video is due, it plays first and the scene loads once it is over.
    /// </summary>
    public void Transition(string scene)
    {
        PreviousScene = SceneManager.GetActiveScene().name;
        if (GameManager.Instance.Ads.IsTransitionVideoAvailable())
        {
            GameManager.Instance.Ads.ShowTransitionVideo(() => SceneManager.LoadScene(scene));
        }
        else
        {
            SceneManager.LoadScene(scene);
        }
    }

    public void ShowNotification(string title, string message, Action click = null)
    {
        GameObject notification = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/Notification"));
        UINotification uiNotification = notification.GetComponent<UINotification>();
        uiNotification.Title.text = title;
        uiNotification.Body.text = message;
        uiNotification.ClickAction = click;
    }

    /// <summary>
    /// The cancel button shows only when cancel is true; ok runs when the dialog is confirmed.
    /// </summary>
    public void ShowDialog(string message, bool cancel = false, Action ok = null)
    {
        GameObject dialog = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/Dialog"));
        UIDialog uiDialog = dialog.GetComponent<UIDialog>();
        uiDialog.Message.text = message;
        uiDialog.ButtonCancel.SetActive(cancel);
        uiDialog.OkCallback = ok;
    }

    public void GoToSettings()
    {
        Action = "Settings";
        Transition("Menu");
    }
}
