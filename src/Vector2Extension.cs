/*
 * Rotates a Vector2 about Z, so (1, 0) by 90 degrees gives (0, 1), and drops a Vector3's z.
 */
using UnityEngine;

public static class Vector2Extension
{
    public static Vector2 Rotate(this Vector2 v, float degrees)
    {
        return Quaternion.Euler(0, 0, degrees) * v;
    }

    public static Vector2 ToVector2(this Vector3 v)
    {
        return v;
    }
}
