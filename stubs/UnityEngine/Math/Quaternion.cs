// Stand-in for UnityEngine's Quaternion (engine value type): the members the game calls.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only part of Unity's Quaternion is imitated here: members such as Slerp, RotateTowards,
    /// FromToRotation and normalized are absent.
    /// </summary>
    public struct Quaternion
    {
        public const float kEpsilon = 1E-06f;
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        // Unity's order: z, then x, then y (degrees), read back into [0, 360).
        public Vector3 eulerAngles
        {
            get { return MakePositive(ToEulerRad(this) * Mathf.Rad2Deg); }
            set { this = Euler(value); }
        }
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }
        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float m = axis.magnitude;
            if (m < kEpsilon) return identity;
            double h = angle * Mathf.Deg2Rad * 0.5;
            float s = (float)Math.Sin(h) / m;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
        }

        public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            float m = forward.magnitude;
            // A zero forward silently gives identity here, whereas Unity also logs that the look
            // rotation viewing vector is zero.
            if (m < Vector3.kEpsilon) return identity;
            Vector3 f = forward / m;
            Vector3 r = Vector3.Cross(upwards, f);
            float rm = r.magnitude;
            if (rm < Vector3.kEpsilon)
            {
                // forward along upwards: the shortest turn from +z onto forward
                if (f.z < kEpsilon - 1f) return new Quaternion(0f, 1f, 0f, 0f);
                return Normalize(new Quaternion(-f.y, f.x, 0f, 1f + f.z));
            }
            r = r / rm;
            return FromBasis(r, Vector3.Cross(f, r), f);
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { return LerpUnclamped(a, b, Mathf.Clamp01(t)); }
        static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            return Normalize(new Quaternion(a.x + t * (b.x - a.x), a.y + t * (b.y - a.y), a.z + t * (b.z - a.z), a.w + t * (b.w - a.w)));
        }
        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
        public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }
        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Math.Min(Math.Abs(Dot(a, b)), 1f);
            return dot > 1f - kEpsilon ? 0f : (float)Math.Acos(dot) * 2f * Mathf.Rad2Deg;
        }

        public static Quaternion operator *(Quaternion l, Quaternion r)
        {
            return new Quaternion(
                l.w * r.x + l.x * r.w + l.y * r.z - l.z * r.y,
                l.w * r.y + l.y * r.w + l.z * r.x - l.x * r.z,
                l.w * r.z + l.z * r.w + l.x * r.y - l.y * r.x,
                l.w * r.w - l.x * r.x - l.y * r.y - l.z * r.z);
        }
        public static Vector3 operator *(Quaternion q, Vector3 p)
        {
            float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
            float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2, xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
            float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
            return new Vector3(
                (1f - (yy + zz)) * p.x + (xy - wz) * p.y + (xz + wy) * p.z,
                (xy + wz) * p.x + (1f - (xx + zz)) * p.y + (yz - wx) * p.z,
                (xz - wy) * p.x + (yz + wx) * p.y + (1f - (xx + yy)) * p.z);
        }
        public static bool operator ==(Quaternion lhs, Quaternion rhs) { return Dot(lhs, rhs) > 1f - kEpsilon; }
        public static bool operator !=(Quaternion lhs, Quaternion rhs) { return !(lhs == rhs); }

        public override bool Equals(object other)
        {
            if (!(other is Quaternion)) return false;
            Quaternion q = (Quaternion)other;
            return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
        }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
        public override string ToString() { return "(" + Mathf.Format(x, "F1") + ", " + Mathf.Format(y, "F1") + ", " + Mathf.Format(z, "F1") + ", " + Mathf.Format(w, "F1") + ")"; }

        static Quaternion Normalize(Quaternion q)
        {
            float m = (float)Math.Sqrt(Dot(q, q));
            if (m < Mathf.Epsilon) return identity;
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        // Rotation matrix with columns r, u, f to a quaternion (Shoemake).
        static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
        {
            float[,] m = { { r.x, u.x, f.x }, { r.y, u.y, f.y }, { r.z, u.z, f.z } };
            float[] q = new float[4];
            float trace = m[0, 0] + m[1, 1] + m[2, 2];
            if (trace > 0f)
            {
                float root = (float)Math.Sqrt(trace + 1f);
                q[3] = 0.5f * root;
                root = 0.5f / root;
                q[0] = (m[2, 1] - m[1, 2]) * root;
                q[1] = (m[0, 2] - m[2, 0]) * root;
                q[2] = (m[1, 0] - m[0, 1]) * root;
            }
            else
            {
                int i = 0;
                if (m[1, 1] > m[0, 0]) i = 1;
                if (m[2, 2] > m[i, i]) i = 2;
                int j = (i + 1) % 3, k = (j + 1) % 3;
                float root = (float)Math.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1f);
                q[i] = 0.5f * root;
                root = 0.5f / root;
                q[3] = (m[k, j] - m[j, k]) * root;
                q[j] = (m[j, i] + m[i, j]) * root;
                q[k] = (m[k, i] + m[i, k]) * root;
            }
            return Normalize(new Quaternion(q[0], q[1], q[2], q[3]));
        }

        // Euler angles in radians, order ZXY, from the rotation matrix of q.
        static Vector3 ToEulerRad(Quaternion q)
        {
            double m12 = 2.0 * ((double)q.y * q.z - (double)q.w * q.x);
            if (m12 < 0.999999 && m12 > -0.999999)
                return new Vector3((float)Math.Asin(-m12),
                    (float)Math.Atan2(2.0 * ((double)q.x * q.z + (double)q.w * q.y), 1.0 - 2.0 * ((double)q.x * q.x + (double)q.y * q.y)),
                    (float)Math.Atan2(2.0 * ((double)q.x * q.y + (double)q.w * q.z), 1.0 - 2.0 * ((double)q.x * q.x + (double)q.z * q.z)));
            // gimbal lock: z is folded into y
            double m01 = 2.0 * ((double)q.x * q.y - (double)q.w * q.z), m00 = 1.0 - 2.0 * ((double)q.y * q.y + (double)q.z * q.z);
            if (m12 < 0.0) return new Vector3(Mathf.PI * 0.5f, (float)Math.Atan2(m01, m00), 0f);
            return new Vector3(-Mathf.PI * 0.5f, (float)Math.Atan2(-m01, m00), 0f);
        }

        static Vector3 MakePositive(Vector3 e)
        {
            const float neg = -0.0001f * Mathf.Rad2Deg, pos = 360f + neg;
            return new Vector3(Wrap(e.x, neg, pos), Wrap(e.y, neg, pos), Wrap(e.z, neg, pos));
        }
        static float Wrap(float a, float neg, float pos)
        {
            if (a < neg) return a + 360f;
            if (a > pos) return a - 360f;
            return a;
        }
    }
}
