/*
 * Tests the share screen. A one-finger drag turns the camera's pivot and gimbal, and a pinch moves
 * the camera in and out within limits; holding M makes the single touch act as a second finger.
 * Share shows a message while it captures, then saves a PNG to persistent data, logs in to
 * Facebook and posts the image. Whether the login succeeds, and so whether a confirmation dialog
 * appears, depends on the cancel case.
 */
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class ShareTests : GameTest
{
    /// <summary>
    /// UIShare on a canvas, with its camera under Pivot/Gimbal starting 45 units out along x.
    /// UICaptureCamera writes to the inactive Message Text.
    /// </summary>
    private const string ShareScene = "{\"name\": \"Share\", \"components\": [{\"type\": \"Canvas\"}, {\"type\": \"UIShare\", \"_cameraPivot\": \"Pivot\", \"_cameraGimbal\": \"Pivot/Gimbal\", "
        + "\"_cameraTransform\": \"Pivot/Gimbal/Camera\", \"_shareCamera\": \"Pivot/Gimbal/Camera\", \"_canvas\": \"\", \"_canvasRectTransform\": \"\", \"_viewPort\": \"View\"}], \"children\": ["
        + "{\"name\": \"View\", \"components\": [{\"type\": \"RectTransform\"}]}, {\"name\": \"Message\", \"active\": false, \"components\": [{\"type\": \"Text\"}]}, "
        + "{\"name\": \"Pivot\", \"children\": [{\"name\": \"Gimbal\", \"children\": [{\"name\": \"Camera\", \"position\": [45, 0, 0], \"components\": [{\"type\": \"Camera\"}, "
        + "{\"type\": \"UICaptureCamera\", \"_messagePanel\": \"Message\", \"_messageText\": \"Message\"}]}]}]}]}";

    /// <summary>
    /// Registers the Share scene and moves to it through the UI transition. One frame lets it load,
    /// and the UIShare's transform is returned for path lookups.
    /// </summary>
    private static Transform OpenShare()
    {
        Engine.Scene("Share", () => Engine.Build(ShareScene));
        StartGame();
        GameManager.Instance.UI.Transition("Share");
        Engine.Frame();
        return Object.FindObjectOfType<UIShare>().transform;
    }

    /// <summary>
    /// Each call sets the one touch and runs a frame so the share screen reads it in its update.
    /// </summary>
    private static void Touch(float x, float y, TouchPhase phase = TouchPhase.Moved)
    {
        Input.SetTouch(new Vector2(x, y), phase);
        Engine.Frame();
    }

    [Fact]
    public void DraggingOrbitsAndPinchingZoomsWithinLimits()
    {
        Transform share = OpenShare();
        Touch(100, 100, TouchPhase.Began);
        // Moving 60 pixels across leaves the pivot's yaw at 30. Moving 100 pixels down leaves the
        // gimbal at 50.
        Touch(160, 0);
        Assert.Equal(30f, share.Find("Pivot").localRotation.eulerAngles.y, 3);
        Assert.Equal(50f, share.Find("Pivot/Gimbal").localRotation.eulerAngles.z, 3);
        // A further 300 pixels down stops the gimbal at 90, its upper limit.
        Touch(160, -300);
        Assert.Equal(90f, share.Find("Pivot/Gimbal").localRotation.eulerAngles.z, 3);

        // Two fingers (here the one touch and M held): spreading zooms in, closing zooms out, within 10 to 50.
        Input.PressKey(KeyCode.M);
        Touch(100, 100);
        // Bringing the touches together zooms out until the camera stops at 50.
        Touch(0, 0);
        Assert.Equal(50f, share.Find("Pivot/Gimbal/Camera").localPosition.x, 3);
        // Spreading them far apart zooms in until it stops at 10.
        Touch(1000, 1000);
        Assert.Equal(10f, share.Find("Pivot/Gimbal/Camera").localPosition.x, 3);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CaptureSavesTheImageLogsInUploadsAndShares(bool cancel)
    {
        Transform share = OpenShare();
        // This decides whether the Facebook login that Share starts succeeds or is cancelled.
        FB.UserCancels = cancel;
        share.GetComponent<UIShare>().Share();
        Assert.True(share.Find("Message").gameObject.activeSelf);
        Assert.Equal("CREATING IMAGE...", share.Find("Message").GetComponent<UnityEngine.UI.Text>().text);
        // 0.2 s is enough for the capture, save, login and upload to finish and the message to
        // hide.
        Engine.Run(0.2f);

        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "test.png")));
        Assert.Equal(!cancel, FB.IsLoggedIn);
        Assert.False(share.Find("Message").gameObject.activeSelf);
        // Only a completed share leaves an Image shared dialog; a cancelled login leaves no dialog
        // at all.
        Assert.Equal(cancel ? new string[0] : new[] { "Image shared" }, Object.FindObjectsOfType<UIDialog>().Select(dialog => dialog.Message.text));
    }
}
