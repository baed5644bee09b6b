/*
 * Tags an attachment prefab with its type and mounting slot.
 */
using UnityEngine;

public class AttributeData : MonoBehaviour
{
    public Enums.AttributeType Type = Enums.AttributeType.Topper;

    public Enums.AttributePosition Position = Enums.AttributePosition.TopperMiddle;
}
