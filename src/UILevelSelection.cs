/*
 * Drives the level-select screen: it starts level or reward-unlock transitions, runs a first-visit
 * tutorial overlay, and picks the difficulty tab to show on entry. The tutorial shows until
 * HideTutorial stores the "TutorialCompleted" flag. A "CompletedDifficulty" preference, when
 * present, makes the panel open on that tier and slide on to the next one, after which the
 * preference is cleared; otherwise the tab follows the current level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelSelection : MonoBehaviour
{
    [SerializeField]
    private GameObject _tutorial;
    [SerializeField]
    private GameObject _endTutorialButton;
    [SerializeField]
    private GameObject[] _hideDuringTutorial;
    [SerializeField]
    private UISwipePanel _levelSwipePanel;


    public void ExitToMainMenu()
    {
        Singleton<GameManager>.Instance.UI.Transition("Menu");
    }

    public void LoadTrack(int track)
    {
        Singleton<GameManager>.Instance.Level.CurrentLevel = track;
        Singleton<GameManager>.Instance.UI.Transition("Game");
    }

    public void GetReward(int reward)
    {
        // A reward is claimable only when it has not been collected yet and the level with the
        // same number has been completed; otherwise the tap does nothing.
        if(Singleton<GameManager>.Instance.User.RewardCollected < reward && Singleton<GameManager>.Instance.User.LevelCompleted >= reward)
        {
            Singleton<GameManager>.Instance.Level.CurrentLevel = reward;
            Singleton<GameManager>.Instance.UI.UnlockType = Enums.UnlockType.RewardLevel;
            Singleton<GameManager>.Instance.UI.UnlockPath = Enums.UnlockPath.NextLevel;
            Singleton<GameManager>.Instance.UI.Transition("Unlock");
        }
    }
    
    void Start ()
    {
        // Until the tutorial flag is saved, the tutorial and its end button are shown and the
        // listed objects are hidden.
        if (!Singleton<GameManager>.Instance.Stats.GetPlayerPrefBool("TutorialCompleted"))
        {
            _tutorial.SetActive(true);
            _endTutorialButton.SetActive(true);

            foreach(GameObject go in _hideDuringTutorial)
            {
                go.SetActive(false);
            }
        }

        if (!string.IsNullOrEmpty(Singleton<GameManager>.Instance.Stats.GetPlayerPrefString("CompletedDifficulty")))
        {
            int difficulty = 0;

            // Names that match none of the four tiers leave difficulty at 0.
            if (Singleton<GameManager>.Instance.Stats.GetPlayerPrefString("CompletedDifficulty") == "Rookie")
            {
                difficulty = 0;
            }
            if (Singleton<GameManager>.Instance.Stats.GetPlayerPrefString("CompletedDifficulty") == "Amateur")
            {
                difficulty = 1;
            }
            if (Singleton<GameManager>.Instance.Stats.GetPlayerPrefString("CompletedDifficulty") == "SemiPro")
            {
                difficulty = 2;
            }
            if (Singleton<GameManager>.Instance.Stats.GetPlayerPrefString("CompletedDifficulty") == "Professional")
            {
                difficulty = 3;
            }

            // The tab is set instantly to the completed tier and then animated to the following
            // one over half a second.
            _levelSwipePanel.SetTabInstant(difficulty);
            _levelSwipePanel.ShowNextTab(0.5f);

            // Clearing the preference makes the slide happen only on the first visit after a tier
            // is completed.
            Singleton<GameManager>.Instance.Stats.ClearPlayerPref("CompletedDifficulty");
        }
        else
        {
           
            // Example: CurrentLevel 27 gives 26 / 13 = 2, the third tab; CurrentLevel 0 gives -1,
            // clamped to 0, the first tab.
            float level = Singleton<GameManager>.Instance.Level.CurrentLevel - 1;

            if (level < 0)
            {
                level = 0;
            }

            int difficulty = Mathf.FloorToInt(level / 13);

            _levelSwipePanel.SetTabInstant(difficulty);
        }
    }

    /// <summary>
    /// Reverses the tutorial setup from Start and saves the flag so the tutorial is not shown
    /// again.
    /// </summary>
    public void HideTutorial()
    {
        _tutorial.SetActive(false);
        _endTutorialButton.SetActive(false);

        foreach (GameObject go in _hideDuringTutorial)
        {
            go.SetActive(true);
        }

        Singleton<GameManager>.Instance.Stats.SetPlayerPref("TutorialCompleted", true);
    }

    public void GoToGarage()
    {
        Singleton<GameManager>.Instance.UI.Transition("Garage");
    }
}
