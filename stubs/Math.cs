// Stand-in for the Unity engine: the math the scripts use. The game is 2D, so rotations are about z only.
namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 right => new Vector3(1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    // The angle about z, in degrees.
    internal float z;

    public Vector3 eulerAngles => new Vector3(0, 0, z - MathF.Floor(z / 360) * 360);
    /// <summary>
    /// Keeps only the z angle and ignores x and y in this stub, unlike Unity, whose Euler turns
    /// about all three axes.
    /// </summary>
    public static Quaternion Euler(float x, float y, float z) => new Quaternion { z = z };
    /// <summary>
    /// Only the axis's z part scales the angle here, so a turn about x or y is lost, unlike Unity.
    /// </summary>
    public static Quaternion AngleAxis(float angle, Vector3 axis) => Euler(0, 0, angle * axis.z);

    // Turns along the shorter arc.
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => Euler(0, 0, a.z + (Euler(0, 0, b.z - a.z + 180).eulerAngles.z - 180) * Math.Clamp(t, 0, 1));

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        float r = q.z * MathF.PI / 180;
        return new Vector3(v.x * MathF.Cos(r) - v.y * MathF.Sin(r), v.x * MathF.Sin(r) + v.y * MathF.Cos(r), v.z);
    }
}

public static class Mathf
{
    public const float Rad2Deg = 180 / MathF.PI;
    public static float Abs(float f) => Math.Abs(f);
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
}

public static class Random
{
    public static int Range(int minInclusive, int maxExclusive) => System.Random.Shared.Next(minInclusive, maxExclusive);
}

public struct Color
{
    public float r, g, b, a;
}
