/*
 * Handles main-menu extras: F1 wipes PlayerPrefs, cycling the graphics quality level with a brief
 * on-screen label, and a long press on the settings button. The pointer-down and pointer-up
 * handlers share a flag: holding for more than five seconds shows the user ID and copies it to the
 * clipboard, while a shorter press opens settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMenu : MonoBehaviour
{
    [SerializeField]
    private Text _debugMessage;
    [SerializeField]
    private UISettings _settings;

    private bool _settingsPointerDown;
    private float _settingsPointerDownTime = Mathf.NegativeInfinity;

    private void Update()
    {
        if(Input.GetKeyUp(KeyCode.F1))
        {
            PlayerPrefs.DeleteAll();
            Debug.Log("PlayerPrefs Cleared");
        }

        // Clearing the flag after the ID is shown stops the dialog repeating and keeps the later
        // pointer-up from opening settings.
        if (_settingsPointerDown && Time.time > _settingsPointerDownTime + 5)
        {
            Singleton<GameManager>.Instance.UI.ShowDialog(Singleton<GameManager>.Instance.User.ID);
            GUIUtility.systemCopyBuffer = Singleton<GameManager>.Instance.User.ID;
        
            _settingsPointerDown = false;
        }
    }

    public void CycleQuality()
    {
        string[] names = QualitySettings.names;
        // Steps to the next quality level and wraps; with six names, level 5 goes to 6, which is
        // out of range, so it becomes 0.
        int level = QualitySettings.GetQualityLevel() + 1;

        if(level >= names.Length)
        {
            level = 0;
        }

        QualitySettings.SetQualityLevel(level, true);
        _debugMessage.text = names[level];
        // The quality name stays on screen for half a second before HideMessage clears it.
        Invoke("HideMessage", 0.5f);
    }

    private void HideMessage()
    {
        _debugMessage.text = string.Empty;
    }

    public void SettingsPointerDown()
    {
        _settingsPointerDownTime = Time.time;
        _settingsPointerDown = true;
    }
    public void SettingsPointerUp()
    {
        if (_settingsPointerDown)
        {
            _settingsPointerDown = false;
            _settings.SetActive(true);
        }
    }

}
