using UnityEngine;

public struct Line3
{
    public Line3(Vector3 start, Vector3 direction, float length)
    {
        Start = start;
        End = start + direction.normalized * length;
        Length = length;
    }

    public Vector3 Start { get; }
    public Vector3 End { get; }
    public float Length { get; }

    public Ray ToRay()
    {
        return new Ray(Start, Start.To(End));
    }
}
