using UnityEngine;

public static class VectorMath
{
    /// <summary>
    /// Angle in degrees from one vector to another around the axis, from -180 to 180. Example:
    /// forward to right around up gives 90, forward to left gives -90.
    /// </summary>
    public static float AngleSigned(Vector3 from, Vector3 to, Vector3 axis)
    {
        return Mathf.Atan2(Vector3.Dot(axis, Vector3.Cross(from, to)), Vector3.Dot(from, to)) * Mathf.Rad2Deg;
    }
}
