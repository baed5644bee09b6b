/*
 * Decides whether one level button on the level-select screen is playable and shows either a lock
 * or the level's icon, number and cone rating. A level is open when the previous level is
 * completed and, if that previous level is a reward level, its reward has been collected. Cones
 * show only for levels already played, each one coloured when the saved career score reaches the
 * matching target in the level blueprint.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using I2.Loc;

public class UILevelIcon : MonoBehaviour
{
    [SerializeField]
    private int _level;
    [SerializeField]
    private GameObject _iconLock;
    [SerializeField]
    private GameObject _iconLevel;
    [SerializeField]
    private GameObject _levelText;
    [SerializeField]
    private GameObject _cones;
    [SerializeField]
    private Image[] _coneIcons;
    [SerializeField]
    private Sprite _coneMono;
    [SerializeField]
    private Sprite _coneColor;
    
    private void Start()
    {
        bool unlocked = false;
        // Example: with _level 5, the button opens once LevelCompleted is at least 4, and if 4 is
        // listed in GameSettings.RewardLevels, RewardCollected must also be at least 4.
        if (Singleton<GameManager>.Instance.User.LevelCompleted >= _level - 1)
        {
            if(GameSettings.RewardLevels.Contains(_level - 1))
            {
                if(Singleton<GameManager>.Instance.User.RewardCollected >= _level - 1)
                {
                    unlocked = true;
                }
                else
                {
                    unlocked = false;
                }
            }
            else
            {
                unlocked = true;
            }
        }
        else
        {
            unlocked = false;
        }

        if(unlocked)
        {
            _iconLock.SetActive(false);
            _iconLevel.SetActive(true);
            _levelText.SetActive(true);
            _cones.SetActive(true);

            // The next level to play has no score yet, so its cones stay hidden.
            if(Singleton<GameManager>.Instance.User.LevelCompleted + 1 == _level)
            {
                _cones.SetActive(false);
            }

            if (_cones.activeSelf)
            {
                // Blueprints are keyed by a zero-padded three-digit number, so level 7 looks up
                // "Level 007".
                LevelBlueprint levelBlueprint = Singleton<GameManager>.Instance.Resources.Levels["Level " + _level.ToString("D3")];
                // Each cone icon i is checked against Targets[i], so the blueprint needs at least
                // as many targets as there are cone icons.
                for (int i = 0; i < _coneIcons.Length; i++)
                {
                    _coneIcons[i].sprite = _coneMono;
                    // Every cone is reset to mono first, so without a saved score for this level
                    // all cones stay grey.
                    if (Singleton<GameManager>.Instance.User.LeaderboardScores.ContainsKey("Career.Level." + _level)
                        && Singleton<GameManager>.Instance.User.LeaderboardScores["Career.Level." + _level] >= levelBlueprint.Targets[i])
                    {
                        _coneIcons[i].sprite = _coneColor;
                    }
                }
            }
        }
        else
        {
            _iconLock.SetActive(true);
            _iconLevel.SetActive(false);
            _levelText.SetActive(false);
            _cones.SetActive(false);
        }
    }
}
