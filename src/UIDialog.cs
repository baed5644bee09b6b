/*
 * Backs a dialog box: Ok or Cancel runs its optional callback and then destroys the dialog's
 * object, so a dialog handles a single answer.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDialog : MonoBehaviour
{
    public Text Message;
    public GameObject ButtonCancel;

    public System.Action OkCallback;
    public System.Action CancelCallback;

    public void Ok()
    {
        if (OkCallback != null)
        {
            OkCallback();
        }

        Destroy(this.gameObject);
    }

    public void Cancel()
    {
        if (CancelCallback != null)
        {
            CancelCallback();
        }

        Destroy(this.gameObject);
    }
}
