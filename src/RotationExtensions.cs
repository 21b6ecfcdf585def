/*
 * Reads, sets or adds to a transform's local z Euler angle, the rotation used in 2D.
 */
using UnityEngine;

public static class RotationExtensions
{
    public static float GetRotation(this Transform transform)
    {
        return transform.localEulerAngles.z;
    }

    /// <summary>
    /// Local x and y stay as they were; Unity reports angles in 0 to 360, so setting -90 reads back
    /// as 270.
    /// </summary>
    public static void SetRotation(this Transform transform, float rotation)
    {
        var euler = transform.localEulerAngles;
        euler.z = rotation;
        transform.localEulerAngles = euler;
    }

    public static void AddRotation(this Transform transform, float rotation)
    {
        var euler = transform.localEulerAngles;
        euler.z += rotation;
        transform.localEulerAngles = euler;
    }
}
