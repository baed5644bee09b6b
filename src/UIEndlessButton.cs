/*
 * Level-select button that stays locked until the user's LevelCompleted reaches _unlockLevel.
 * Start applies the locked sprite and color once, and LoadTrack passes the track to the parent
 * UILevelSelection only when unlocked. For example, with _unlockLevel 5 and LevelCompleted 4, the
 * button looks locked and ignores taps.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEndlessButton : MonoBehaviour
{
    [SerializeField] private int _unlockLevel;
    [SerializeField] private Image _icon;
    [SerializeField] private Sprite _lockedIcon;
    [SerializeField] private Color _lockedColor;

    private UILevelSelection _levelSelection;

    private void Start()
    {
        _levelSelection = GetComponentInParent<UILevelSelection>();

        if (GameManager.Instance.User.LevelCompleted < _unlockLevel)
        {
            _icon.sprite = _lockedIcon;
            _icon.color = _lockedColor;
        }
    }
    
    public void LoadTrack(int track)
    {
        if (GameManager.Instance.User.LevelCompleted >= _unlockLevel)
        {
            _levelSelection.LoadTrack(track);
        }
    }
}
