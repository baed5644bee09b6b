/*
 * Shows the endless-mode best score and how many career levels are completed within one difficulty
 * tier, treating each tier as a block of 13 levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelProgress : MonoBehaviour
{
    [SerializeField]
    private Enums.Difficulty _difficulty;
    [SerializeField]
    private Text _completed;
    [SerializeField]
    private Text _topscore;
    
    private void Start()
    {
        if (Singleton<GameManager>.Instance.User.LeaderboardScores.ContainsKey("Endless.Difficulty." + _difficulty))
        {
            _topscore.text = Singleton<GameManager>.Instance.User.LeaderboardScores["Endless.Difficulty." + _difficulty].ToString();
        }

        // Example: a difficulty that casts to 1 with LevelCompleted 20 gives 20 - 13 = 7, shown as
        // "7/13"; the clamp turns negatives into 0 and anything above 13 into 13.
        int levelsCompleted = Singleton<GameManager>.Instance.User.LevelCompleted - (int)_difficulty * 13;
        levelsCompleted = Mathf.Clamp(levelsCompleted, 0, 13);

        _completed.text = levelsCompleted + "/13";
        
        // The Professional tier counts out of 11, so the count is clamped again and the text is
        // rewritten.
        if(_difficulty == Enums.Difficulty.Professional)
        {
            levelsCompleted = Mathf.Clamp(levelsCompleted, 0, 11);
            _completed.text = levelsCompleted + "/11";
        }
    }
}
