/*
 * Moves a transform in x and y while keeping its world z.
 */
using UnityEngine;

public static class TransformExtension
{
    public static void SetPosition2D(this Transform t, Vector3 p)
    {
        t.position = new Vector3(p.x, p.y, t.position.z);
    }
}
