/*
 * Tests the game's dialogs and notifications shown through GameManager's UI. A dialog runs its
 * callback only on Ok and is gone after either button. A notification shows its title and body and
 * runs its click action. It drops its Active flag after four seconds and is removed about two
 * seconds later, even with a scene load in between. During a race, a long run of slow frames
 * raises one warning, and clicking it opens the Settings panel in the menu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class NotificationTests : GameTest
{
    [Fact]
    public void DialogsRunTheirCallbackOnOkAndCloseOnEitherButton()
    {
        StartGame();
        int ok = 0;
        GameManager.Instance.UI.ShowDialog("Sure?", true, () => ok++);
        UIDialog dialog = Object.FindObjectOfType<UIDialog>();
        Assert.Equal("Sure?", dialog.Message.text);
        Assert.True(dialog.ButtonCancel.activeSelf);
        dialog.Cancel();
        // A frame passes before the check, so removal done at the end of the frame still counts.
        Engine.Frame();
        // Cancel must close the dialog without running the callback.
        Assert.Equal(0, ok);
        Assert.Null(Object.FindObjectOfType<UIDialog>());

        GameManager.Instance.UI.ShowDialog("Done", false, () => ok++);
        dialog = Object.FindObjectOfType<UIDialog>();
        // Passing false for the second argument hides the Cancel button.
        Assert.False(dialog.ButtonCancel.activeSelf);
        dialog.Ok();
        Engine.Frame();
        Assert.Equal(1, ok);
        Assert.Null(Object.FindObjectOfType<UIDialog>());
    }

    [Fact]
    public void NotificationShowsRunsItsClickPopsDownAfterFourSecondsAndGoesTwoLaterAcrossASceneLoad()
    {
        StartGame();
        int clicks = 0;
        GameManager.Instance.UI.ShowNotification("Title", "Body", () => clicks++);
        UINotification notification = Object.FindObjectOfType<UINotification>();
        Animator animator = notification.GetComponent<Animator>();
        // The test raises Active itself, so the later false can only come from the notification's
        // own timer.
        animator.SetBool("Active", true);
        Assert.Equal(new[] { "Title", "Body" }, new[] { notification.Title.text, notification.Body.text });
        notification.Click();
        Assert.Equal(1, clicks);

        // Loading another scene before the timer runs checks that the notification and its timer
        // outlive the load.
        SceneManager.LoadScene("Level Selection");
        // At 3.9 s Active still holds and at 4.1 s it is cleared, which pins the hide to four
        // seconds give or take 0.1.
        Engine.Run(3.9f);
        Assert.True(animator.GetBool("Active"));
        Engine.Run(0.2f);
        Assert.False(animator.GetBool("Active"));
        // At 5.9 s in all the notification still exists and at 6.1 s it is gone, about two seconds
        // after it hid.
        Engine.Run(1.8f);
        Assert.NotNull(Object.FindObjectOfType<UINotification>());
        Engine.Run(0.2f);
        Assert.Null(Object.FindObjectOfType<UINotification>());
    }

    [Fact]
    public void MoreThanFortySlowFramesWhileDrivingWarnOnceAndTheClickOpensSettings()
    {
        // The menu scene is registered so the warning's click has a scene to load.
        Engine.Scene("Menu", () => Engine.Build(MenuTests.MenuScene));
        DailyTests.StartRace();
        // Forty frames of 0.1 s raise nothing. Forty-one more (81 in all) raise the warning, and
        // Single shows the extra slow frames do not add a second one.
        for (int i = 0; i < 40; i++)
        {
            Engine.Frame(0.1f);
        }
        Assert.Null(Object.FindObjectOfType<UINotification>());
        for (int i = 0; i < 41; i++)
        {
            Engine.Frame(0.1f);
        }
        UINotification notification = Assert.Single(Object.FindObjectsOfType<UINotification>());
        Assert.Equal("Game running slow", notification.Title.text);

        notification.Click();
        Engine.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        // An alpha of 1 on the Settings CanvasGroup means the panel is showing.
        Assert.Equal(1f, GameObject.Find("Settings").GetComponent<CanvasGroup>().alpha);
    }
}
