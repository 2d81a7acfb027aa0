/*
 * Returns a copy of the vector with only x or only y replaced, leaving the original unchanged.
 */
using UnityEngine;

public static class Vector3Extensions
{
    public static Vector3 GetWithX(this Vector3 vector, float x)
    {
        return new Vector3(x, vector.y, vector.z);
    }

    public static Vector3 GetWithY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, y, vector.z);
    }
}
