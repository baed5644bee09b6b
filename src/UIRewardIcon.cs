/*
 * Shows a reward marker in colour only while its reward is claimable, meaning its level is
 * completed and the reward is not yet collected; otherwise the marker is mono.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRewardIcon : MonoBehaviour
{
    [SerializeField]
    private int _level;
    [SerializeField]
    private Image _icon;
    [SerializeField]
    private Sprite _iconMono;
    [SerializeField]
    private Sprite _iconColor;
    
    private void Start()
    {
        if(Singleton<GameManager>.Instance.User.LevelCompleted >= _level)
        {
            if(Singleton<GameManager>.Instance.User.RewardCollected >= _level)
            {
                _icon.sprite = _iconMono;
            }
            else
            {
                _icon.sprite = _iconColor;
            }
        }
        else
        {
            _icon.sprite = _iconMono;
        }
    }
}
