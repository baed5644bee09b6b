using UnityEngine;

/// <summary>
/// Settings panel shown and hidden through its CanvasGroup, with music and sound toggles.
/// </summary>
public class UISettings : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup _canvasGroup;

    private void Awake()
    {
        // Another screen can ask for this panel to open on arrival by setting Action to "Settings".
        if (GameManager.Instance.UI.Action == "Settings")
        {
            SetActive(true);
            GameManager.Instance.UI.Action = string.Empty;
        }
    }

    public void SetActive(bool value)
    {
        _canvasGroup.alpha = value ? 1 : 0;
        _canvasGroup.blocksRaycasts = value;
        _canvasGroup.interactable = value;
    }

    /// <summary>
    /// Turns music on when it is muted, and off otherwise.
    /// </summary>
    public void ToggleMusic()
    {
        GameManager.Instance.Audio.SetMusic(GameManager.Instance.Stats.GetPlayerPrefBool("MusicMuted"));
    }

    public void ToggleSound()
    {
        GameManager.Instance.Audio.SetSound(GameManager.Instance.Stats.GetPlayerPrefBool("SoundMuted"));
    }
}
