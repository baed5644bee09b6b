/*
 * Writes thumbnail PNGs of the active scene's object into the project's item UI folder. Pressing
 * F11 picks a name from the scene's root objects and sets _grabState to Color. On the next
 * post-render, the camera's 512x512 render texture is read, PNG-encoded and saved with a copy of
 * _metaFile. If _makeSilhouet is set, every mesh and skinned mesh renderer then gets the
 * silhouette material, and a later render saves a "-Locked" image. _grabState alone sequences
 * these captures.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

public class CreateThumbnails : MonoBehaviour
{
	[SerializeField]
	private Camera _rendercamera;

	[SerializeField]
	private Material _silhouetMaterial;

	[SerializeField]
	private TextAsset _metaFile;

	[SerializeField]
	private bool _makeSilhouet;

	/// <summary>
	/// Each capture overwrites _png and _screenShot; neither value is kept between frames.
	/// </summary>
	private RenderTexture _renderTexture;
	private byte[] _png;
	private Texture2D _screenShot;

	/// <summary>
	/// Sets the render texture size, the readback texture size and the read rectangle, so all three
	/// match.
	/// </summary>
	private int _imageSize = 512;

	private string _objectName = "Item";

	private enum GrabState
	{
		None,
		Color,
		Silhouet
	}

	private GrabState _grabState;
		
	private void Awake()
	{
		
	}

	private void Start ()
	{
		// The camera renders into this texture from the start, so each post-render readback sees a
		// fixed 512x512 antialiased image.
		_renderTexture = new RenderTexture(_imageSize, _imageSize, 32);
		_renderTexture.antiAliasing = 8;
		_rendercamera.targetTexture = _renderTexture;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.F11))
		{
			// The name is resolved when the key is pressed, and both PNG files of the capture use
			// it.
			GetObjectName();
			_grabState = GrabState.Color;
		}
	}

	private void GetObjectName()
	{
		// The last root object that passes the filter wins. If none passes, the previous name
		// (initially "Item") stays.
		foreach (GameObject o in SceneManager.GetActiveScene().GetRootGameObjects())
		{
			if (o.name != "Main Camera" && o.name != "Directional Light" && o.name.Contains("Transition") == false)
			{
				_objectName = o.name;
			}
		}
	}

	private void OnPostRender()
	{
		// Silhouet is tested before Color, so a switch to Silhouet inside the Color branch waits
		// for the next render, after the material swap has been drawn.
		if (_grabState == GrabState.Silhouet)
		{
			_screenShot = new Texture2D(_imageSize, _imageSize, TextureFormat.ARGB32, false);

			_screenShot.ReadPixels(new Rect(0, 0, _imageSize, _imageSize), 0, 0);
			_screenShot.Apply();

			_png = _screenShot.EncodeToPNG();
			// The PNG bytes are already encoded, so the temporary texture is freed at once.
			Destroy(_screenShot);

			File.WriteAllBytes(Application.dataPath + "/_Game/Resources/UI/Items/" + _objectName + "-Locked.png", _png);
			File.WriteAllBytes(Application.dataPath + "/_Game/Resources/UI/Items/" + _objectName + "-Locked.png.meta", _metaFile.bytes);

			Debug.Log("Silhouet Generated For " + _objectName);
			_grabState = GrabState.None;
		}

		if (_grabState == GrabState.Color)
		{
			_screenShot = new Texture2D(_imageSize, _imageSize, TextureFormat.ARGB32, false);

			_screenShot.ReadPixels(new Rect(0, 0, _imageSize, _imageSize), 0, 0);
			_screenShot.Apply();

			_png = _screenShot.EncodeToPNG();
			Destroy(_screenShot);

			File.WriteAllBytes(Application.dataPath + "/_Game/Resources/UI/Items/" + _objectName + ".png", _png);
			File.WriteAllBytes(Application.dataPath + "/_Game/Resources/UI/Items/" + _objectName + ".png.meta", _metaFile.bytes);

			Debug.Log("Thumbnail Generated For " + _objectName);

            // Without a silhouette pass the cycle ends after one image.
            if (_makeSilhouet)
            {
                MeshRenderer[] mr = FindObjectsOfType<MeshRenderer>();
                foreach (MeshRenderer m in mr)
                {
                    m.material = _silhouetMaterial;
                }

                SkinnedMeshRenderer[] smr = FindObjectsOfType<SkinnedMeshRenderer>();
                foreach (SkinnedMeshRenderer m in smr)
                {
                    m.material = _silhouetMaterial;
                }


                _grabState = GrabState.Silhouet;
            }
            else
            {
                _grabState = GrabState.None;
            }

		}
		
	

	}

}
