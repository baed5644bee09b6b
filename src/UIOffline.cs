/*
 * Starts practice mode by turning on offline mode, setting the current level to -1 and moving to
 * the game scene.
 */
using UnityEngine;

public class UIOffline : MonoBehaviour
{
    public void PlayPracticeMode()
    {
        Singleton<GameManager>.Instance.Level.OfflineMode = true;
        Singleton<GameManager>.Instance.Level.CurrentLevel = -1;
        Singleton<GameManager>.Instance.UI.Transition("Game");
    }
}
