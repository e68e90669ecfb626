// Stand-in for the Unity engine: vectors and rotations in degrees (+y up, +z forward, yaw turns +z to +x).
namespace UnityEngine;

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;

    public static Vector3 one => new(1, 1, 1);
    public static Vector3 up => new(0, 1, 0);
    public float magnitude => MathF.Sqrt(Dot(this, this));

    // Too short to have a direction: zero
    public void Normalize() => this = magnitude > 1e-5f ? this * (1 / magnitude) : default;

    internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
}

public struct Quaternion(float x, float y, float z, float w)
{
    public float x = x, y = y, z = z, w = w;

    public static Quaternion identity => new(0, 0, 0, 1);

    // Turns about z, then x, then y
    public static Quaternion Euler(Vector3 e) => Turn(0, 1, 0, e.y) * Turn(1, 0, 0, e.x) * Turn(0, 0, 1, e.z);

    private static Quaternion Turn(float x, float y, float z, float degrees)
    {
        float sin = MathF.Sin(degrees * MathF.PI / 360);
        return new(x * sin, y * sin, z * sin, MathF.Cos(degrees * MathF.PI / 360));
    }

    // Up is +y; a zero direction gives identity
    public static Quaternion LookRotation(Vector3 forward)
    {
        forward.Normalize();
        float pitch = -MathF.Asin(Math.Clamp(forward.y, -1, 1)), yaw = MathF.Atan2(forward.x, forward.z);
        return forward.magnitude == 0 ? identity : Euler(new Vector3(pitch, yaw, 0) * (180 / MathF.PI));
    }

    public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Quaternion turned = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
        return new(turned.x, turned.y, turned.z);
    }
}

public struct Ray
{
    internal Vector3 origin, direction;

    public Ray(Vector3 origin, Vector3 direction)
    {
        this.origin = origin;
        direction.Normalize();
        this.direction = direction;
    }

    public Vector3 GetPoint(float distance) => origin + direction * distance;
}

public struct Plane(Vector3 normal, Vector3 point)
{
    // A parallel ray gives false and 0; one pointing away, false and a negative distance
    public bool Raycast(Ray ray, out float enter)
    {
        float along = Vector3.Dot(ray.direction, normal);
        enter = MathF.Abs(along) < 1e-6f ? 0 : Vector3.Dot(point - ray.origin, normal) / along;
        return enter > 0;
    }
}
