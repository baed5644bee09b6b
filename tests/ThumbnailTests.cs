/*
 * Checks the thumbnail tool, a camera running CreateThumbnails beside one mesh named
 * Thumbnail-Test. Pressing F11 writes that object's PNG and meta file under the project's
 * Resources/UI/Items folder in the same frame. The locked silhouette PNG and its meta follow on
 * the next frame, with the mesh switched to the Silhouette material. The finally block deletes all
 * four files even when an assertion fails, so no output stays in the asset folder.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ThumbnailTests : GameTest
{
    private const string Scene = "{\"name\": \"Main Camera\", \"components\": [{\"type\": \"Camera\"}, {\"type\": \"CreateThumbnails\", \"_rendercamera\": \"\", \"_makeSilhouet\": true, \"_metaFile\": {\"resource\": \"Thumbnails/Meta\"}, \"_silhouetMaterial\": {\"resource\": \"Materials/Silhouette\"}}]}";

    [Fact]
    public void F11WritesTheThumbnailAndItsMetaThenTheSilhouetteOnTheNextFrame()
    {
        string items = Application.dataPath + "/_Game/Resources/UI/Items/";
        string[] files = { "Thumbnail-Test.png", "Thumbnail-Test.png.meta", "Thumbnail-Test-Locked.png", "Thumbnail-Test-Locked.png.meta" };
        Engine.Scene("Thumbnails", () =>
        {
            Engine.Build(Scene);
            Engine.Build("{\"name\": \"Thumbnail-Test\", \"components\": [{\"type\": \"MeshRenderer\"}]}");
        });
        SceneManager.LoadScene("Thumbnails");
        // One frame lets the scene load before the key press.
        Engine.Frame();
        try
        {
            Input.PressKey(KeyCode.F11);
            Engine.Frame();
            // After the F11 frame, the thumbnail and its meta exist but the locked image does not
            // yet.
            Assert.Equal(new[] { true, true, false }, new[] { 0, 1, 2 }.Select(i => File.Exists(items + files[i])));
            // The meta file starts like a Unity meta file, with its format version line.
            Assert.StartsWith("fileFormatVersion: 2", File.ReadAllText(items + files[1]));
            // The second frame produces the locked image and its meta.
            Engine.Frame();
            Assert.All(files, file => Assert.True(File.Exists(items + file)));
            Assert.Equal("Silhouette", Object.FindObjectOfType<MeshRenderer>().sharedMaterial.name);
        }
        finally
        {
            foreach (string file in files)
            {
                File.Delete(items + file);
            }
        }
    }
}
