/*
 * Keeps this object at the target's world position plus its starting local position, used as a
 * world offset.
 */
using UnityEngine;

public class FollowTransform : MonoBehaviour
{
    [SerializeField] private Transform _transform;
    private Vector3 _offset;

    private void Start()
    {
        _offset = transform.localPosition;
    }

    private void Update()
    {
        transform.position = _transform.position + _offset;
    }
}
