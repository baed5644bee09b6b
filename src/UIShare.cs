/*
 * Lets the player frame a photo of the car before sharing it, using a camera rig made of a pivot,
 * a gimbal and the camera itself. A one-finger drag rotates the pivot and gimbal from the
 * rotations stored when the touch began. A two-finger gesture pans the camera and moves it along
 * its local x from the position stored when the gesture began. Each frame the viewport is also
 * resized, and Share hands the capture to the share camera.
 */
using UnityEngine;

public class UIShare : MonoBehaviour
{
    [SerializeField]
    private Transform _cameraPivot;
    [SerializeField]
    private Transform _cameraGimbal;
    [SerializeField]
    private Transform _cameraTransform;
    [SerializeField]
    private UICaptureCamera _shareCamera;
    [SerializeField]
    private Canvas _canvas;
    [SerializeField]
    private RectTransform _canvasRectTransform;
    [SerializeField]
    private RectTransform _viewPort;

    private Quaternion _gimbalStart = Quaternion.identity;
    private Quaternion _pivotStart = Quaternion.identity;
    private Vector3 _cameraStart = Vector3.zero;
    private Vector2 _startPosition = Vector2.zero;
    private Vector2 _multiStart = Vector2.zero;

    private bool _multiTouch;
    private float _multiStartDistance;

    private bool _share;

    void Start ()
    {
        _gimbalStart = _cameraGimbal.localRotation;
        _pivotStart = _cameraPivot.localRotation;
    }
    
    void Update ()
    {
        // The viewport is 80% of the canvas width with a 960:504 aspect; example: width 1000 gives
        // 800 by 420.
        float viewPortX = _canvasRectTransform.sizeDelta.x * 0.8f;
        float viewPortY = (viewPortX / 960) * 504;
        _viewPort.sizeDelta = new Vector2(viewPortX, viewPortY);

        // Holding M stands in for a second finger: the first point is the touch manager's position
        // and the second is zero.
        if(Input.touchCount >= 2 || Input.GetKey(KeyCode.M))
        {
            Vector2 touch0 = (Input.touchCount > 0) ? Input.touches[0].position : Singleton<TouchManager>.Instance.TouchPosition;
            Vector2 touch1 = (Input.touchCount > 1) ? Input.touches[1].position : Vector2.zero;
            Vector2 multiCenter = Vector2.Lerp(touch0, touch1, 0.5f);

            // Start values are stored only on the first frame of a gesture, so every later frame
            // measures from that baseline rather than piling up changes.
            if(!_multiTouch)
            {
                _multiTouch = true;
                _multiStart = multiCenter;
                _multiStartDistance = Vector2.Distance(touch0, touch1);
                _cameraStart = _cameraTransform.localPosition;
            }

            Vector2 offset = (multiCenter - _multiStart) * 0.05f;
            float distance = (Vector2.Distance(touch0, touch1) - _multiStartDistance) * 0.05f;

            // Spreading the fingers lowers local x, kept between 10 and 50; moving the centre
            // point pans y and z at a quarter of the scaled offset.
            _cameraTransform.localPosition = new Vector3(Mathf.Clamp(_cameraStart.x - distance, 10, 50), _cameraStart.y - offset.y / 4f, _cameraStart.z - offset.x / 4f);
        }
        else
        {
            _multiTouch = false;

            // Rotations are stored when a touch begins so that a drag turns the rig relative to
            // where it started.
            if (Singleton<TouchManager>.Instance.TouchPhase == TouchPhase.Began)
            {
                _gimbalStart = _cameraGimbal.localRotation;
                _pivotStart = _cameraPivot.localRotation;
                _startPosition = Singleton<TouchManager>.Instance.TouchPosition;
            }
            if (Singleton<TouchManager>.Instance.TouchPhase == TouchPhase.Moved)
            {
                Vector2 swipe = (Singleton<TouchManager>.Instance.TouchPosition - _startPosition);

                // Horizontal drag turns the pivot's yaw by half the swipe; vertical drag changes
                // the gimbal's z angle by half the swipe, kept between 0 and 90 degrees.
                _cameraPivot.localRotation = Quaternion.Euler(_pivotStart.eulerAngles.x, _pivotStart.eulerAngles.y + swipe.x / 2f, _pivotStart.eulerAngles.z);
                _cameraGimbal.localRotation = Quaternion.Euler(_gimbalStart.eulerAngles.x, _gimbalStart.eulerAngles.y, Mathf.Clamp(_gimbalStart.eulerAngles.z - swipe.y / 2f, 0f, 90f));
            }
        }
    }

    public void ExitToGarage()
    {
        Singleton<GameManager>.Instance.UI.Transition("Garage");
    }

    public void Share()
    {
        _shareCamera.Capture();
    }
}
