// Stand-in for the Unity engine's plain data: vectors, rotations, colours and maths.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public float sqrMagnitude => x * x + y * y + z * z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a - b).sqrMagnitude);
    }

    /// <summary>
    /// Hands the maths on to System.Numerics; Euler angles apply z, then x, then y, as Unity's do.
    /// </summary>
    public struct Quaternion
    {
        private const float Deg2Rad = MathF.PI / 180f;
        private Numerics.Quaternion value;

        private Quaternion(Numerics.Quaternion value)
        {
            this.value = value;
        }

        public static Quaternion identity => new Quaternion(Numerics.Quaternion.Identity);

        public static Quaternion Euler(float x, float y, float z) => new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(y * Deg2Rad, x * Deg2Rad, z * Deg2Rad));
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(Numerics.Quaternion.Slerp(a.value, b.value, Mathf.Clamp01(t)));
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(Numerics.Quaternion.Lerp(a.value, b.value, Mathf.Clamp01(t)));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.value * b.value);

        public Vector3 eulerAngles
        {
            get
            {
                Numerics.Quaternion q = value;
                float x = MathF.Asin(Math.Clamp(-2f * (q.Y * q.Z - q.W * q.X), -1f, 1f));
                float y = MathF.Atan2(2f * (q.X * q.Z + q.W * q.Y), 1f - 2f * (q.X * q.X + q.Y * q.Y));
                float z = MathF.Atan2(2f * (q.X * q.Y + q.W * q.Z), 1f - 2f * (q.X * q.X + q.Z * q.Z));
                return new Vector3(Degrees(x), Degrees(y), Degrees(z));
            }
        }

        private static float Degrees(float radians) => (radians / Deg2Rad % 360f + 360f) % 360f;
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        /// <summary>
        /// A difference of exactly 180 gives -180 in this stub; Unity gives 180.
        /// </summary>
        public static float DeltaAngle(float current, float target) => ((target - current) % 360f + 540f) % 360f - 180f;
        public static float MoveTowards(float current, float target, float maxDelta) => current + Math.Clamp(target - current, -maxDelta, maxDelta);
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }
}
