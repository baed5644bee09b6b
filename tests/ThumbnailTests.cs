using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ThumbnailTests : GameTest
{
    private const string Scene = "{\"name\": \"Main Camera\", \"components\": [{\"type\": \"Camera\"}, {\"type\": \"CreateThumbnails\", \"_rendercamera\": \"\", \"_makeSilhouet\": true}]}";

    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    [Fact]
    public void F11WritesTheThumbnailAndItsMetaThenTheSilhouetteOnTheNextFrame()
    {
        string items = Application.dataPath + "/_Game/Resources/UI/Items/";
        string[] files = { "Thumbnail-Test.png", "Thumbnail-Test.png.meta", "Thumbnail-Test-Locked.png", "Thumbnail-Test-Locked.png.meta" };
        Engine.Scene("Thumbnails", () =>
        {
            CreateThumbnails tool = Engine.Build(Scene).GetComponent<CreateThumbnails>();
            Set(tool, "_metaFile", new TextAsset("fileFormatVersion: 2"));
            Set(tool, "_silhouetMaterial", new Material { name = "Silhouette" });
            Engine.Build("{\"name\": \"Thumbnail-Test\", \"components\": [{\"type\": \"MeshRenderer\"}]}");
        });
        SceneManager.LoadScene("Thumbnails");
        Engine.Frame();
        try
        {
            Input.PressKey(KeyCode.F11);
            Engine.Frame();
            Assert.Equal(new[] { true, true, false }, new[] { 0, 1, 2 }.Select(i => File.Exists(items + files[i])));
            Assert.Equal("fileFormatVersion: 2", File.ReadAllText(items + files[1]));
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
