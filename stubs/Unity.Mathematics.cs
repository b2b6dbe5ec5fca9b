// Plain stand-in for the engine's Unity.Mathematics package: the float vectors, the quaternion
// and the math functions the scripts call, computed in plain C#.
using System;

// The package's type names are lower case.
#pragma warning disable CS8981

namespace Unity.Mathematics
{
    /// <summary>
    /// Unlike Unity.Mathematics' float2, this one has only its fields, a constructor and equality;
    /// it has no arithmetic operators, swizzles or zero.
    /// </summary>
    [Serializable]
    public struct float2 : IEquatable<float2>
    {
        public float x, y;

        public float2(float x, float y) { this.x = x; this.y = y; }



        public bool Equals(float2 o) => x == o.x && y == o.y;
        public override bool Equals(object o) => o is float2 v && Equals(v);
        /// <summary>
        /// Hash codes come from HashCode.Combine, which is seeded per process, so they differ
        /// between runs and do not match the math.hash values that Unity.Mathematics uses; the same
        /// holds for float3, float4 and quaternion.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => $"float2({x}f, {y}f)";
    }

    [Serializable]
    public struct float3 : IEquatable<float3>
    {
        public float x, y, z;

        public float3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static float3 zero => default;

        public static float3 operator +(float3 a, float3 b) => new float3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static float3 operator -(float3 a, float3 b) => new float3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static float3 operator *(float3 a, float s) => new float3(a.x * s, a.y * s, a.z * s);
        public static float3 operator *(float s, float3 a) => new float3(a.x * s, a.y * s, a.z * s);
        public static float3 operator /(float3 a, float s) => new float3(a.x / s, a.y / s, a.z / s);
        public static float3 operator -(float3 a) => new float3(-a.x, -a.y, -a.z);

        public bool Equals(float3 o) => x == o.x && y == o.y && z == o.z;
        public override bool Equals(object o) => o is float3 v && Equals(v);
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"float3({x}f, {y}f, {z}f)";
    }

    [Serializable]
    public struct float4 : IEquatable<float4>
    {
        public float x, y, z, w;

        public float4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public float4(float3 xyz, float w) : this(xyz.x, xyz.y, xyz.z, w) { }

        public float3 xyz => new float3(x, y, z);

        public static float4 operator +(float4 a, float4 b) => new float4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);
        public static float4 operator -(float4 a, float4 b) => new float4(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w);
        public static float4 operator *(float4 a, float s) => new float4(a.x * s, a.y * s, a.z * s, a.w * s);
        public static float4 operator *(float s, float4 a) => a * s;
        public static float4 operator -(float4 a) => new float4(-a.x, -a.y, -a.z, -a.w);

        public bool Equals(float4 o) => x == o.x && y == o.y && z == o.z && w == o.w;
        public override bool Equals(object o) => o is float4 v && Equals(v);
        public override int GetHashCode() => HashCode.Combine(x, y, z, w);
        public override string ToString() => $"float4({x}f, {y}f, {z}f, {w}f)";
    }

    // A rotation as (x, y, z, w) with w the scalar part.
    [Serializable]
    public struct quaternion : IEquatable<quaternion>
    {
        public float4 value;

        public static readonly quaternion identity = new quaternion(0f, 0f, 0f, 1f);

        public quaternion(float x, float y, float z, float w) { value = new float4(x, y, z, w); }
        public quaternion(float4 value) { this.value = value; }

        public static quaternion RotateY(float angle) => Axis(new float3(0f, 1f, 0f), angle);

        // Turns +z onto forward and +y as near to up as forward allows.
        public static quaternion LookRotation(float3 forward, float3 up)
        {
            // This stub normalises forward and replaces an up that is parallel to forward with
            // world up or world right. Unity.Mathematics' LookRotation expects unit, non-parallel
            // vectors, gives NaN for parallel ones, and leaves those cases to LookRotationSafe.
            float3 z = math.normalize(forward);
            float3 x = math.cross(up, z);
            if (math.lengthsq(x) < 1e-12f)
                x = math.cross(math.abs(z.y) < 0.9f ? new float3(0f, 1f, 0f) : new float3(1f, 0f, 0f), z);
            x = math.normalize(x);
            float3 y = math.cross(z, x);
            // The matrix has columns x, y, z; mRC is row R, column C.
            float m00 = x.x, m01 = y.x, m02 = z.x, m10 = x.y, m11 = y.y, m12 = z.y, m20 = x.z, m21 = y.z, m22 = z.z;
            float trace = m00 + m11 + m22;
            float4 q;
            if (trace > 0f)
            {
                float s = MathF.Sqrt(trace + 1f) * 2f;
                q = new float4((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            else if (m00 > m11 && m00 > m22)
            {
                float s = MathF.Sqrt(1f + m00 - m11 - m22) * 2f;
                q = new float4(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            else if (m11 > m22)
            {
                float s = MathF.Sqrt(1f + m11 - m00 - m22) * 2f;
                q = new float4((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            else
            {
                float s = MathF.Sqrt(1f + m22 - m00 - m11) * 2f;
                q = new float4((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
            }
            return math.normalize(new quaternion(q));
        }

        static quaternion Axis(float3 axis, float angle)
        {
            float s = MathF.Sin(angle * 0.5f);
            return new quaternion(new float4(axis * s, MathF.Cos(angle * 0.5f)));
        }

        public bool Equals(quaternion o) => value.Equals(o.value);
        public override bool Equals(object o) => o is quaternion q && Equals(q);
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => $"quaternion({value.x}f, {value.y}f, {value.z}f, {value.w}f)";
    }

    public static class math
    {
        public const float PI = 3.14159265358979323846f;

        public static float abs(float x) => MathF.Abs(x);

        public static int min(int a, int b) => a < b ? a : b;
        public static float min(float a, float b) => MathF.Min(a, b);
        public static float max(float a, float b) => MathF.Max(a, b);
        public static float clamp(float x, float lo, float hi) => max(lo, min(hi, x));

        public static float radians(float degrees) => degrees * (PI / 180f);

        public static int countbits(ulong x) => System.Numerics.BitOperations.PopCount(x);

        public static float dot(float3 a, float3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float dot(float4 a, float4 b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        public static float dot(quaternion a, quaternion b) => dot(a.value, b.value);
        public static float3 cross(float3 a, float3 b) => new float3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static float length(float3 v) => MathF.Sqrt(dot(v, v));
        public static float lengthsq(float3 v) => dot(v, v);
        public static float distance(float3 a, float3 b) => length(b - a);

        public static float3 normalize(float3 v) => v * (1f / length(v));
        public static quaternion normalize(quaternion q) => new quaternion(q.value * (1f / MathF.Sqrt(dot(q.value, q.value))));

        // The unit vector, or defaultValue when v is too short to normalise.
        public static float3 normalizesafe(float3 v, float3 defaultValue = default)
        {
            float lsq = dot(v, v);
            return lsq > 1.175494351e-38f ? v * (1f / MathF.Sqrt(lsq)) : defaultValue;
        }

        // Hamilton product: rotation b first, then a.
        public static quaternion mul(quaternion a, quaternion b)
        {
            float3 av = a.value.xyz, bv = b.value.xyz;
            float aw = a.value.w, bw = b.value.w;
            return new quaternion(new float4(bv * aw + av * bw + cross(av, bv), aw * bw - dot(av, bv)));
        }

        public static float3 mul(quaternion q, float3 v)
        {
            float3 u = q.value.xyz;
            float3 t = 2f * cross(u, v);
            return v + q.value.w * t + cross(u, t);
        }

        public static float3 forward(quaternion q) => mul(q, new float3(0f, 0f, 1f));

        public static quaternion conjugate(quaternion q) => new quaternion(-q.value.x, -q.value.y, -q.value.z, q.value.w);

        // The angle in radians (0 to pi) of the rotation taking a to b: 2 * acos(|dot(a, b)|),
        // computed as an atan2 so that equal rotations give exactly 0.
        public static float angle(quaternion a, quaternion b)
        {
            quaternion d = mul(conjugate(a), b);
            return 2f * MathF.Atan2(length(d.value.xyz), MathF.Abs(d.value.w));
        }

        // Spherical interpolation along the shorter arc; nearly equal rotations are lerped.
        public static quaternion slerp(quaternion a, quaternion b, float t)
        {
            float d = dot(a, b);
            float4 end = b.value;
            if (d < 0f)
            {
                d = -d;
                end = -end;
            }
            if (d > 0.9995f)
                return normalize(new quaternion(a.value + (end - a.value) * t));
            float theta = MathF.Acos(d);
            float sinTheta = MathF.Sqrt(1f - d * d);
            float wa = MathF.Sin((1f - t) * theta) / sinTheta;
            float wb = MathF.Sin(t * theta) / sinTheta;
            return new quaternion(a.value * wa + end * wb);
        }
    }
}
