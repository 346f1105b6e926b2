// A plain stand-in for the Unity engine: the vector and rotation maths that src/ and example/ call.
using System;

namespace UnityEngine;

public struct Vector3 {

    public float x;
    public float y;
    public float z;

    public Vector3 (float x, float y, float z) {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public float magnitude => MathF.Sqrt (x * x + y * y + z * z);

    public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

    public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp (t, 0f, 1f);

    public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion {

    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion (float x, float y, float z, float w) {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public static Quaternion identity => new Quaternion (0, 0, 0, 1);

    // Turns the forward axis (0, 0, 1) about the vertical one to face along forward: the callers
    // only look along the floor.
    public static Quaternion LookRotation (Vector3 forward) {
        float half = MathF.Atan2 (forward.x, forward.z) / 2;
        return new Quaternion (0, MathF.Sin (half), 0, MathF.Cos (half));
    }

    // Held to 0..1, and the shorter way round: -b is the same rotation as b.
    public static Quaternion Lerp (Quaternion a, Quaternion b, float t) {
        t = Math.Clamp (t, 0f, 1f);
        float side = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
        var q = new Quaternion (a.x + (side * b.x - a.x) * t, a.y + (side * b.y - a.y) * t,
            a.z + (side * b.z - a.z) * t, a.w + (side * b.w - a.w) * t);
        float length = MathF.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
        return new Quaternion (q.x / length, q.y / length, q.z / length, q.w / length);
    }

    // v + 2w (u x v) + u x 2(u x v), with u the vector part.
    public static Vector3 operator * (Quaternion q, Vector3 v) {
        var u = new Vector3 (q.x, q.y, q.z);
        var t = Cross (u, v) * 2;
        return v + t * q.w + Cross (u, t);
    }

    static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
}

public struct Bounds {

    public Vector3 center;
    public Vector3 size;

    public Bounds (Vector3 center, Vector3 size) {
        this.center = center;
        this.size = size;
    }

    public Vector3 min => center - size * 0.5f;

    public Vector3 max => center + size * 0.5f;
}

public static class Mathf {

    public static float Abs (float f) => MathF.Abs (f);

    // 1 for zero and above, -1 below.
    public static float Sign (float f) => f >= 0 ? 1 : -1;

    public static float Sin (float f) => MathF.Sin (f);
}
