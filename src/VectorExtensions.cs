using UnityEngine;

public static class VectorExtensions
{
    // Xyz(new Vector3(0, 1, 2), x: 3, y: 4, z: 5);
    public static Vector3 Xyz(this Vector3 v, float x, float y, float z)
    {
        v.x = x;
        v.y = y;
        v.z = z;

        return v;
    }

    // Xy(new Vector3(0, 1, 2), x: 3, y: 4);
    public static Vector3 Xy(this Vector3 v, float x, float y)
    {
        v.x = x;
        v.y = y;

        return v;
    }

    // Xz(new Vector3(0, 1, 2), x: 3, z: 5);
    public static Vector3 Xz(this Vector3 v, float x, float z)
    {
        v.x = x;
        v.z = z;

        return v;
    }
}
