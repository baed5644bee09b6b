/*
 * Checks ad timing, with the Advertisement result set by the test and time advanced by Engine. A
 * rewarded video pays only when finished and then hides for 180 seconds. The transition video is
 * never available before the first race, becomes so 60 seconds back in the Menu, waits 90 seconds
 * after each showing and is off whenever ads are disabled.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// Finished pays once and hides the offer: still hidden at 179 s, back at 180 s. Failed and
    /// Skipped pay nothing and leave it available throughout; only Failed raises the notification.
    /// </summary>
    [Theory]
    [InlineData(ShowResult.Finished)]
    [InlineData(ShowResult.Failed)]
    [InlineData(ShowResult.Skipped)]
    public void OnlyAFinishedRewardedVideoPaysAndHidesTheOfferForThreeMinutes(ShowResult result)
    {
        StartGame();
        int paid = 0;
        Advertisement.Result = result;
        GameManager.Instance.Ads.ShowRewardedVideo(() => paid++);
        Engine.Frame();

        bool finished = result == ShowResult.Finished;
        Assert.Equal(finished ? 1 : 0, paid);
        Assert.Equal(result == ShowResult.Failed, Object.FindObjectsOfType<UINotification>().Any(n => n.Body.text == "The video could not be shown"));
        Assert.Equal(!finished, GameManager.Instance.Ads.IsRewardedVideoAvailable());
        Engine.Run(179f);
        Assert.Equal(!finished, GameManager.Instance.Ads.IsRewardedVideoAvailable());
        Engine.Run(1f);
        Assert.True(GameManager.Instance.Ads.IsRewardedVideoAvailable());
    }

    [Fact]
    public void TransitionVideoRunsAfterTheFirstRaceAtMostEveryNinetySecondsUnlessAdsAreDisabled()
    {
        Engine.Scene("Game", () => Engine.Build(DailyTests.GameScene));
        StartGame();
        LogIn();
        AdsManager ads = GameManager.Instance.Ads;
        // Sixty seconds without a race still give no video.
        Engine.Run(60f);
        Assert.False(ads.IsTransitionVideoAvailable());
        GameManager.Instance.UI.Transition("Game");
        Engine.Run(0.5f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        GameManager.Instance.UI.Transition("Menu");
        // After returning to the Menu the video stays unavailable for 59 s and is ready after 60
        // s.
        Engine.Run(59f);
        Assert.False(ads.IsTransitionVideoAvailable());
        Engine.Run(1f);
        Assert.True(ads.IsTransitionVideoAvailable());

        // The video plays on the way to the next scene, which loads once it is over; the next one waits 90 s.
        GameManager.Instance.UI.Transition("Garage");
        Engine.Frame();
        Assert.Equal("Garage", SceneManager.GetActiveScene().name);
        Assert.False(ads.IsTransitionVideoAvailable());
        // At 89.5 s the wait is still running; one more second ends it.
        Engine.Run(89.5f);
        Assert.False(ads.IsTransitionVideoAvailable());
        Engine.Run(1f);
        Assert.True(ads.IsTransitionVideoAvailable());
        // AdsDisabled hides the video at once, even with the wait over.
        GameManager.Instance.User.AdsDisabled = true;
        Assert.False(ads.IsTransitionVideoAvailable());
    }
}
