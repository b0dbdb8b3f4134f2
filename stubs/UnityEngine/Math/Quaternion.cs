// Stand-in for the Unity engine's Quaternion (stubs/UnityEngine): real math, no rendering.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Quaternion : IEquatable<Quaternion>, IFormattable
	{
		public const float kEpsilon = 0.000001f;

		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return x;
					case 1: return y;
					case 2: return z;
					case 3: return w;
					default: throw new IndexOutOfRangeException("Invalid Quaternion index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: x = value; break;
					case 1: y = value; break;
					case 2: z = value; break;
					case 3: w = value; break;
					default: throw new IndexOutOfRangeException("Invalid Quaternion index!");
				}
			}
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public void Set(float newX, float newY, float newZ, float newW)
		{
			x = newX;
			y = newY;
			z = newZ;
			w = newW;
		}

		// ---- Euler angles (Unity order: Z first, then X, then Y; degrees) ----

		public static Quaternion Euler(float x, float y, float z)
		{
			float hx = x * Mathf.Deg2Rad * 0.5f;
			float hy = y * Mathf.Deg2Rad * 0.5f;
			float hz = z * Mathf.Deg2Rad * 0.5f;
			Quaternion qx = new Quaternion(MathF.Sin(hx), 0f, 0f, MathF.Cos(hx));
			Quaternion qy = new Quaternion(0f, MathF.Sin(hy), 0f, MathF.Cos(hy));
			Quaternion qz = new Quaternion(0f, 0f, MathF.Sin(hz), MathF.Cos(hz));
			return qy * qx * qz;
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		public Vector3 eulerAngles
		{
			get { return ToEuler(this); }
			set { this = Euler(value.x, value.y, value.z); }
		}

		private static Vector3 ToEuler(Quaternion q)
		{
			double qx = q.x;
			double qy = q.y;
			double qz = q.z;
			double qw = q.w;
			double norm = qx * qx + qy * qy + qz * qz + qw * qw;
			if (norm < 1e-20)
			{
				return Vector3.zero;
			}
			double s = 2.0 / norm;
			// Rotation matrix elements needed for R = Ry * Rx * Rz.
			double r00 = 1.0 - s * (qy * qy + qz * qz);
			double r01 = s * (qx * qy - qw * qz);
			double r02 = s * (qx * qz + qw * qy);
			double r10 = s * (qx * qy + qw * qz);
			double r11 = 1.0 - s * (qx * qx + qz * qz);
			double r12 = s * (qy * qz - qw * qx);
			double r22 = 1.0 - s * (qx * qx + qy * qy);

			double cosX = Math.Sqrt(r10 * r10 + r11 * r11);
			double ax;
			double ay;
			double az;
			if (cosX > 1e-6)
			{
				ax = Math.Atan2(-r12, cosX);
				ay = Math.Atan2(r02, r22);
				az = Math.Atan2(r10, r11);
			}
			else
			{
				// Gimbal lock: x is +/-90 degrees, fold the whole yaw/roll into y.
				az = 0.0;
				if (-r12 > 0.0)
				{
					ax = Math.PI * 0.5;
					ay = Math.Atan2(r01, r00);
				}
				else
				{
					ax = -Math.PI * 0.5;
					ay = Math.Atan2(-r01, r00);
				}
			}
			const double toDeg = 180.0 / Math.PI;
			return new Vector3(
				NormalizeAngle(ax * toDeg),
				NormalizeAngle(ay * toDeg),
				NormalizeAngle(az * toDeg));
		}

		private static float NormalizeAngle(double degrees)
		{
			double a = degrees % 360.0;
			if (a < 0.0)
			{
				a += 360.0;
			}
			float f = (float)a;
			if (f >= 360f)
			{
				f = 0f;
			}
			return f;
		}

		// ---- construction ----

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float mag = axis.magnitude;
			if (mag < Vector3.kEpsilon)
			{
				return identity;
			}
			float half = angle * Mathf.Deg2Rad * 0.5f;
			float s = MathF.Sin(half) / mag;
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
		}

		public void ToAngleAxis(out float angle, out Vector3 axis)
		{
			Quaternion q = Normalize(this);
			float cw = Mathf.Clamp(q.w, -1f, 1f);
			angle = 2f * MathF.Acos(cw) * Mathf.Rad2Deg;
			float s = MathF.Sqrt(MathF.Max(0f, 1f - cw * cw));
			if (s < 0.0001f)
			{
				axis = new Vector3(1f, 0f, 0f);
			}
			else
			{
				axis = new Vector3(q.x / s, q.y / s, q.z / s);
			}
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude < 0.5f)
			{
				// Unity logs "Look rotation viewing vector is zero" and returns identity.
				return identity;
			}
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1e-12f)
			{
				// Up is parallel to forward: use the shortest arc from Vector3.forward
				// (LookRotation(Vector3.up) gives euler (270, 0, 0) as in Unity).
				return FromToRotation(Vector3.forward, f);
			}
			r.Normalize();
			Vector3 u = Vector3.Cross(f, r);
			return FromBasis(r, u, f);
		}

		public void SetLookRotation(Vector3 view)
		{
			this = LookRotation(view);
		}

		public void SetLookRotation(Vector3 view, Vector3 up)
		{
			this = LookRotation(view, up);
		}

		// Builds a quaternion from an orthonormal basis (the columns of a rotation matrix).
		internal static Quaternion FromBasis(Vector3 right, Vector3 up, Vector3 forward)
		{
			return FromRotationMatrix(
				right.x, up.x, forward.x,
				right.y, up.y, forward.y,
				right.z, up.z, forward.z);
		}

		internal static Quaternion FromRotationMatrix(
			float m00, float m01, float m02,
			float m10, float m11, float m12,
			float m20, float m21, float m22)
		{
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f)
			{
				float s = MathF.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = MathF.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = MathF.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = MathF.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalize(q);
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 from = fromDirection.normalized;
			Vector3 to = toDirection.normalized;
			if (from.sqrMagnitude < 0.5f || to.sqrMagnitude < 0.5f)
			{
				return identity;
			}
			float d = Vector3.Dot(from, to);
			if (d >= 1f - 1e-6f)
			{
				return identity;
			}
			if (d <= -1f + 1e-6f)
			{
				// Opposite directions: half turn around any axis perpendicular to "from".
				Vector3 axis = Vector3.Cross(Vector3.right, from);
				if (axis.sqrMagnitude < 1e-6f)
				{
					axis = Vector3.Cross(Vector3.up, from);
				}
				axis.Normalize();
				return new Quaternion(axis.x, axis.y, axis.z, 0f);
			}
			Vector3 c = Vector3.Cross(from, to);
			return Normalize(new Quaternion(c.x, c.y, c.z, 1f + d));
		}

		public void SetFromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			this = FromToRotation(fromDirection, toDirection);
		}

		// ---- operations ----

		public static Quaternion Inverse(Quaternion rotation)
		{
			float n = rotation.x * rotation.x + rotation.y * rotation.y + rotation.z * rotation.z + rotation.w * rotation.w;
			if (n < 1e-20f)
			{
				return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
			}
			float inv = 1f / n;
			return new Quaternion(-rotation.x * inv, -rotation.y * inv, -rotation.z * inv, rotation.w * inv);
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		private static bool IsEqualUsingDot(float dot)
		{
			return dot > 1f - kEpsilon;
		}

		public static float Angle(Quaternion a, Quaternion b)
		{
			float dot = MathF.Min(MathF.Abs(Dot(a, b)), 1f);
			return IsEqualUsingDot(dot) ? 0f : MathF.Acos(dot) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Normalize(Quaternion q)
		{
			float mag = MathF.Sqrt(Dot(q, q));
			if (mag < Mathf.Epsilon)
			{
				return identity;
			}
			return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
		}

		public void Normalize()
		{
			this = Normalize(this);
		}

		public Quaternion normalized { get { return Normalize(this); } }

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			return SlerpUnclamped(a, b, Mathf.Clamp01(t));
		}

		public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			float cos = Dot(a, b);
			if (cos < 0f)
			{
				// Take the shorter arc.
				cos = -cos;
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}
			float wa;
			float wb;
			if (cos > 0.9995f)
			{
				wa = 1f - t;
				wb = t;
			}
			else
			{
				float theta = MathF.Acos(MathF.Min(cos, 1f));
				float sinTheta = MathF.Sin(theta);
				wa = MathF.Sin((1f - t) * theta) / sinTheta;
				wb = MathF.Sin(t * theta) / sinTheta;
			}
			return Normalize(new Quaternion(
				a.x * wa + b.x * wb,
				a.y * wa + b.y * wb,
				a.z * wa + b.z * wb,
				a.w * wa + b.w * wb));
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			return LerpUnclamped(a, b, Mathf.Clamp01(t));
		}

		public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			float sign = Dot(a, b) < 0f ? -1f : 1f;
			float ta = 1f - t;
			float tb = t * sign;
			return Normalize(new Quaternion(
				a.x * ta + b.x * tb,
				a.y * ta + b.y * tb,
				a.z * ta + b.z * tb,
				a.w * ta + b.w * tb));
		}

		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = Angle(from, to);
			if (angle == 0f)
			{
				return to;
			}
			return SlerpUnclamped(from, to, MathF.Min(1f, maxDegreesDelta / angle));
		}

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			float qx = rotation.x;
			float qy = rotation.y;
			float qz = rotation.z;
			float qw = rotation.w;
			float xx = qx * qx * 2f;
			float yy = qy * qy * 2f;
			float zz = qz * qz * 2f;
			float xy = qx * qy * 2f;
			float xz = qx * qz * 2f;
			float yz = qy * qz * 2f;
			float wx = qw * qx * 2f;
			float wy = qw * qy * 2f;
			float wz = qw * qz * 2f;
			return new Vector3(
				(1f - yy - zz) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
				(xy + wz) * point.x + (1f - xx - zz) * point.y + (yz - wx) * point.z,
				(xz - wy) * point.x + (yz + wx) * point.y + (1f - xx - yy) * point.z);
		}

		public static bool operator ==(Quaternion lhs, Quaternion rhs)
		{
			return IsEqualUsingDot(Dot(lhs, rhs));
		}

		public static bool operator !=(Quaternion lhs, Quaternion rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			return other is Quaternion q && Equals(q);
		}

		public bool Equals(Quaternion other)
		{
			return x == other.x && y == other.y && z == other.z && w == other.w;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return ToString(null, null);
		}

		public string ToString(string format)
		{
			return ToString(format, null);
		}

		public string ToString(string format, IFormatProvider formatProvider)
		{
			if (string.IsNullOrEmpty(format))
			{
				format = "F1";
			}
			if (formatProvider == null)
			{
				formatProvider = CultureInfo.InvariantCulture;
			}
			return "(" + x.ToString(format, formatProvider) + ", " + y.ToString(format, formatProvider) + ", "
				+ z.ToString(format, formatProvider) + ", " + w.ToString(format, formatProvider) + ")";
		}
	}
}
