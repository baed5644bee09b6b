/*
 * Captures a shareable picture of what this camera sees and posts it to Facebook. Capture shows a
 * progress message and, after a short delay, raises a flag that LateUpdate acts on. It renders
 * once at a higher quality level into a 1200-wide texture, crops a centered 960x504 area, and
 * saves it as a PNG in persistent data. After a Facebook login with publish permission,
 * UploadCapture posts the PNG under a random 8-digit name and ShareOnFacebook shares links built
 * from that name. Every failure and the final success go through Dialog, which hides the progress
 * panel. Start sets the shadow distance to 30, and OnDestroy puts back the value saved there.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class UICaptureCamera : MonoBehaviour
{
    [SerializeField] private GameObject _messagePanel;
    [SerializeField] private Text _messageText;

    private bool _capture;
    private Camera _camera;
    private int _qualityLevel;
    private float _shadowDistance;

    private void Start()
    {
        _camera = GetComponent<Camera>();
        _qualityLevel = QualitySettings.GetQualityLevel();
        _shadowDistance = QualitySettings.shadowDistance;
        QualitySettings.shadowDistance = 30f;
    }

    private void OnDestroy()
    {
        QualitySettings.shadowDistance = _shadowDistance;
    }

    public void Capture()
    {
        _messagePanel.SetActive(true);
        _messageText.text = I2.Loc.ScriptLocalization.Menu.CreatingImage.ToUpper() + "...";
        // The 0.1 s delay leaves the progress message on screen for some frames before the render
        // work starts.
        Invoke("SetCapture", 0.1f);
    }

    void SetCapture()
    {
        //Take the screenshot
        _capture = true;
    }

    void LateUpdate()
    {
        if (_capture)
        {
            // Clearing the flag first means each Capture call produces exactly one render.
            _capture = false;

            // Quality level 5 is applied, with expensive changes, for this render only; the level
            // saved in Start is restored after reading the pixels.
            QualitySettings.SetQualityLevel(5, true);
            QualitySettings.shadowDistance = 30f;

            // Renders 1200 wide and keeps the screen aspect, e.g. a 1920x1080 screen gives
            // 1200x675, and at least 504 high so the crop fits.
            int height = Mathf.Max(504, Mathf.RoundToInt((1200f / Screen.width) * Screen.height));

            Debug.LogFormat("{0} / {1} / {2}", Screen.width, Screen.height, height);

            RenderTexture rt = new RenderTexture(1200, height, 24);
            rt.antiAliasing = 8;
            _camera.targetTexture = rt;
            Texture2D tex = new Texture2D(960, 504, TextureFormat.ARGB32, false);
            _camera.Render();

            RenderTexture.active = rt;
            // The crop is centered; for example, a height of 675 gives x = 120 and y = (675 - 504)
            // / 2 = 85 with integer division.
            float x = (1200f - 960f) / 2;
            float y = (height - 504) / 2;

            // ReadPixels copies from RenderTexture.active, which is why rt was made active just
            // before.
            tex.ReadPixels(new Rect(x, y, 960, 504), 0, 0);
            tex.Apply();
            byte[] bytes = tex.EncodeToPNG();
            Destroy(tex);
            File.WriteAllBytes(Application.persistentDataPath + "/test.png", bytes);

            Debug.Log("saved to " + Application.persistentDataPath + "/test.png");

            // The camera target and active texture are cleared before rt is destroyed, so neither
            // refers to a destroyed texture.
            _camera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);

            QualitySettings.SetQualityLevel(_qualityLevel);
            QualitySettings.shadowDistance = 30f;

            List<string> permissions = new List<string> { "publish_actions"};

            FB.LogInWithPublishPermissions(permissions, loginResponse =>
            {
                if (loginResponse.Error == null)
                {
                    _messageText.text = I2.Loc.ScriptLocalization.Menu.UploadingImage.ToUpper() + "...";
                    // The encoded bytes are captured by this callback and uploaded only when the
                    // login returned no error.
                    StartCoroutine(UploadCapture(bytes));
                }
                else
                {
                    Dialog("Error: " + loginResponse.Error);
                }
            });
        }
    }

    IEnumerator UploadCapture(byte[] data)
    {
        WWWForm form = new WWWForm();
        // A random number from 1 to 99999999 padded to eight digits, e.g. 4207 becomes "00004207";
        // the same name later builds both the share link and the image address.
        string filename = Random.Range(1, 99999999).ToString("D8");
        form.AddField("name", filename);
        form.AddBinaryData("image", data, "test.png","image/png");

        WWW www = new WWW("http://www.carshare.example/share/index.php", form);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Dialog("Error: " + www.error);
        }
        else
        {
            ShareOnFacebook(filename);
        }
    }

    void ShareOnFacebook(string filename)
    {
        _messageText.text = I2.Loc.ScriptLocalization.Menu.SharingImage.ToUpper() + "...";

        System.Uri shareLink = new System.Uri("http://www.carshare.example/share/?image=" + filename);
        System.Uri shareImage = new System.Uri("http://www.carshare.example/share/data/" + filename + ".png");
        string shareContent = "Check out my car in Drifty! (Free on iOS & Android)";
        string shareCaption = "Drifty";

        FB.FeedShare(string.Empty, shareLink, shareContent, shareCaption, shareContent, shareImage, string.Empty, shareResponse =>
        {
            // An error shows a dialog, a cancel only hides the progress panel, and success shows
            // the shared message.
            if (shareResponse.Error != null)
            {
                Dialog("Error: " + shareResponse.Error);
            }
            else if (shareResponse.Cancelled)
            {
                _messagePanel.SetActive(false);
            }
            else
            {
                Dialog(I2.Loc.ScriptLocalization.Menu.ImageShared);
            }
        });
    }

    void Dialog(string message)
    {
        _messagePanel.SetActive(false);
        GameManager.Instance.UI.ShowDialog(message);
    }
}
