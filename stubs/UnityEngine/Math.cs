// A plain stand-in for Unity's math types, with the members that the scripts, the example and the tests call.
using System;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 up => new Vector2(0, 1);
    public static Vector2 left => new Vector2(-1, 0);
    public float magnitude => ((Vector3)this).magnitude;

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float magnitude => (float)Math.Sqrt(Dot(this, this));
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    public static Vector3 operator *(float f, Vector3 a) => a * f;
    public static Vector3 operator /(Vector3 a, float f) => a * (1 / f);
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

    // The direction turns, the length changes evenly.
    public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
    {
        t = Mathf.Clamp(t, 0, 1);
        float la = a.magnitude, lb = b.magnitude, angle = MathF.Acos(Mathf.Clamp(Dot(a, b) / (la * lb), -1, 1)), sin = MathF.Sin(angle);
        if (!(sin > 1e-5f))
            return Lerp(a, b, t);
        return (a / la * MathF.Sin((1 - t) * angle) + b / lb * MathF.Sin(t * angle)) / sin * (la + (lb - la) * t);
    }

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

// Kept as the three axes that it turns x, y and z into.
public struct Quaternion
{
    private Vector3 x, y, z;

    public static Quaternion identity => LookRotation(Vector3.forward);

    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        Vector3 f = forward.normalized, right = Vector3.Cross(upwards, f).normalized;
        return new Quaternion { x = right, y = Vector3.Cross(f, right), z = f };
    }

    public static Vector3 operator *(Quaternion q, Vector3 v) => q.x * v.x + q.y * v.y + q.z * v.z;
}

public struct Color
{
    /// <summary>
    /// Has no alpha, which Unity's Color carries as a fourth component, so colours here compare on
    /// r, g and b only.
    /// </summary>
    public float r, g, b;

    public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }

    public static Color cyan => new Color(0, 1, 1);
    public static Color yellow => new Color(1, 0.92f, 0.016f);
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
}

public static class Random
{
    private static readonly System.Random random = new System.Random();

    public static int Range(int min, int max) => random.Next(min, max);
    /// <summary>
    /// Gives a value below max and never max itself, while Unity's float Range can return max.
    /// </summary>
    public static float Range(float min, float max) => min + random.NextSingle() * (max - min);
}
