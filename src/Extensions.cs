using UnityEngine;

public static class Extensions
{
    public static float RoundToNearest(this float value, float interval)
    {
        return Mathf.Round(value / interval) * interval;
    }

    public static Vector3 RoundedToInterval(this Vector3 vector, float interval)
    {
        return new Vector3(vector.x.RoundToNearest(interval), vector.y.RoundToNearest(interval), vector.z.RoundToNearest(interval));
    }

    public static Vector3 WithY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, y, vector.z);
    }

    /// <summary>
    /// The vector from this point to the other.
    /// </summary>
    public static Vector3 To(this Vector3 from, Vector3 to)
    {
        return to - from;
    }

    public static void AddY(this Transform transform, float y)
    {
        transform.position += new Vector3(0f, y, 0f);
    }
}
