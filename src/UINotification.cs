/*
 * Shows a pop-up notification that lives across scene loads, runs an optional click callback, and
 * removes itself about six seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINotification : MonoBehaviour
{
    public Text Title;
    public Text Body;
    public System.Action ClickAction;

    [SerializeField]
    private Animator _animator;

    private void Awake()
    {
        // Four seconds after creation PopDown starts the closing animation, and two seconds after
        // that the object is destroyed.
        Invoke("PopDown",4);

        DontDestroyOnLoad(gameObject);
    }

    public void Click()
    {
        // Clicking does nothing when no action has been assigned.
        if(null != ClickAction)
        {
            ClickAction();
        }
    }

    private void PopDown()
    {
        _animator.SetBool("Active", false);
        Invoke("Destroy", 2);
    }

    private void Destroy()
    {
        Destroy(gameObject);
    }
}
