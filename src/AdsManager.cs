/*
 * Wraps Unity Ads to show rewarded and transition video ads, pass each result back through a
 * callback the caller supplies, and track time-based cooldowns that the availability checks read.
 * Both show methods store the callback and the result handler in shared fields, so whichever
 * callback was set last is the one invoked. Transition ads stay unavailable until the first Game
 * scene load starts their clock.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class AdsManager : Manager, ISceneLoaded
{
    private Action _callBack;
    private ShowOptions _showOptions;

    private float _hideRewardedVideoUntil = 0;
    /// <summary>
    /// Infinity keeps transition ads unavailable until OnSceneLoaded first sees the Game scene and
    /// replaces it with a finite time.
    /// </summary>
    private float _hideTransitionVideoUntil = float.PositiveInfinity;

    public AdsManager()
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        _showOptions = new ShowOptions();
    }

    public void ShowRewardedVideo(Action callBack)
    {
        _callBack = callBack;
        _showOptions.resultCallback = HandleRewardedVideo;
        Advertisement.Show("rewardedVideo", _showOptions);
    }

    public void ShowTransitionVideo(Action callBack)
    {
        _callBack = callBack;
        _showOptions.resultCallback = HandleTransitionVideo;
        Advertisement.Show("video", _showOptions);
    }

    private void HandleRewardedVideo(ShowResult result)
    {
        // Only a finished view grants the reward and starts the cooldown; a skip does nothing.
        if (result == ShowResult.Finished)
        {
            _hideRewardedVideoUntil = Time.time + 60 * 3; //hide for 3 minutes after rewarded video
            if (_callBack != null) 
                _callBack();
        }
        else if (result == ShowResult.Skipped)
        {

        }
        else if (result == ShowResult.Failed)
        {
            GameManager.Instance.UI.ShowNotification(
                I2.Loc.ScriptLocalization.Menu.Error, 
                I2.Loc.ScriptLocalization.Game.Notification_Msg_VideoAdError,
                null);
        }
    }

    /// <summary>
    /// Runs for every result, whether finished, skipped or failed, so the cooldown restarts and the
    /// callback fires either way.
    /// </summary>
    private void HandleTransitionVideo(ShowResult result)
    {
        _hideTransitionVideoUntil = Time.time + 60 * 1.5f; //hide for 1.5 minutes after trans video
        if (_callBack != null) 
            _callBack();
    }

    public bool IsShowing()
    {
        return Advertisement.isShowing;
    }

    #region ISceneLoaded implementation

    public bool IsRewardedVideoAvailable()
    {
        return Time.time > _hideRewardedVideoUntil;
    }

    public bool IsTransitionVideoAvailable()
    {
        if (GameManager.Instance.User.AdsDisabled)
        {
            return false;
        }

        return Time.time > _hideTransitionVideoUntil;
    }

    public void OnSceneLoaded()
    {
        // The infinity check makes this run only once: after the first Game load the field is
        // finite, so later loads never reset the cooldown.
        if (float.IsPositiveInfinity(_hideTransitionVideoUntil))
        {
            if (SceneManager.GetActiveScene().name == "Game")
            {
                _hideTransitionVideoUntil = Time.time + 60 * 1; //hide for 1 minute after joining game
            }
        }

    }
    #endregion

}
