/*
 * Raises the wheel model while it overlaps a trigger tagged Curb.
 */
using UnityEngine;

public class AttributeWheel : MonoBehaviour
{
    [SerializeField]
    private Transform _wheelModel;

    private void OnTriggerEnter(Collider trigger)
    {
        if (trigger.tag == "Curb")
        {
            // Lifts 0.12 units while in contact.
            _wheelModel.localPosition = new Vector3(0f, 0.12f, 0f);
        }
    }

    private void OnTriggerExit(Collider trigger)
    {
        if (trigger.tag == "Curb")
        {
            // Leaving any one Curb trigger restores the model to zero, even if another still
            // overlaps.
            _wheelModel.localPosition = new Vector3(0f, 0f, 0f);
        }
    }
}
