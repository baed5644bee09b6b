using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The first touch, read from Input whenever asked. Without a touch the phase is Canceled, and a
/// touch held still counts as Moved, so steering holds while the finger stays down.
/// </summary>
public class TouchManager : Singleton<TouchManager>
{
    public TouchPhase TouchPhase
    {
        get
        {
            if (Input.touchCount == 0)
            {
                return TouchPhase.Canceled;
            }

            TouchPhase phase = Input.GetTouch(0).phase;
            return phase == TouchPhase.Stationary ? TouchPhase.Moved : phase;
        }
    }

    public Vector2 TouchPosition
    {
        get { return Input.touchCount > 0 ? Input.GetTouch(0).position : Vector2.zero; }
    }

    /// <summary>
    /// Whether the first touch is over a UI object, as the event system finds.
    /// </summary>
    public bool IsPointerOverUI
    {
        get { return Input.touchCount > 0 && EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId); }
    }
}
