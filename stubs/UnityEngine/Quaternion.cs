// Stand-in for UnityEngine's Quaternion: a rotation as (x, y, z, w), angles in degrees, Euler order z, then x, then y.
namespace UnityEngine
{
	public struct Quaternion
	{
		#region Fields
		public float x;
		public float y;
		public float z;
		public float w;
		#endregion

		#region Construction
		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		/// <summary>No rotation.</summary>
		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		/// <summary>A turn of angle degrees about axis (clockwise when looking along the axis).</summary>
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 unit = axis.normalized;
			if(unit.sqrMagnitude == 0f) {
				return identity;
			}
			float half = angle * Mathf.Deg2Rad * 0.5f;
			float s = Mathf.Sin(half);
			return new Quaternion(unit.x * s, unit.y * s, unit.z * s, Mathf.Cos(half));
		}

		/// <summary>z degrees about the z axis, then x about the x axis, then y about the y axis.</summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		/// <summary>
		/// The rotation whose forward (z) is forward and whose up (y) leans towards upwards.
		/// Identity for a zero forward; when forward and upwards are parallel, the shortest turn from z to forward.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if(f.sqrMagnitude == 0f) {
				return identity;
			}
			Vector3 r = Vector3.Cross(upwards, f);
			if(r.sqrMagnitude < 1e-10f) {
				return ShortestTurn(Vector3.forward, f);
			}
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromAxes(r, u, f);
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		/// <summary>The rotation that undoes rotation.</summary>
		public static Quaternion Inverse(Quaternion rotation)
		{
			return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
		}
		#endregion

		#region Properties
		/// <summary>The Euler angles in degrees (each 0 to 360) that Euler turns back into this rotation.</summary>
		public Vector3 eulerAngles
		{
			get {
				// Entries of the rotation matrix (row, column) that the angles are read from.
				float m01 = 2f * (x * y - w * z);
				float m00 = 1f - 2f * (y * y + z * z);
				float m02 = 2f * (x * z + w * y);
				float m22 = 1f - 2f * (x * x + y * y);
				float m10 = 2f * (x * y + w * z);
				float m11 = 1f - 2f * (x * x + z * z);
				float m12 = 2f * (y * z - w * x);
				// cos(x), from entries that keep their precision when x is near +-90.
				float cosX = Mathf.Sqrt(m10 * m10 + m11 * m11);
				float ax = (float)System.Math.Atan2(-m12, cosX);
				float ay, az;
				if(cosX > 0.0003f) {
					ay = (float)System.Math.Atan2(m02, m22);
					az = (float)System.Math.Atan2(m10, m11);
				}
				else if(m12 < 0f) {
					// Looking straight down (x = 90): only y - z is defined, so z is 0.
					ay = (float)System.Math.Atan2(m01, m00);
					az = 0f;
				}
				else {
					// Looking straight up (x = -90): only y + z is defined, so z is 0.
					ay = (float)System.Math.Atan2(-m01, m00);
					az = 0f;
				}
				return new Vector3(WrapDegrees(ax * Mathf.Rad2Deg), WrapDegrees(ay * Mathf.Rad2Deg), WrapDegrees(az * Mathf.Rad2Deg));
			}
		}
		#endregion

		#region Operators
		/// <summary>The rotation rhs followed by the rotation lhs.</summary>
		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		/// <summary>point turned by rotation.</summary>
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			// v + 2w(q x v) + 2 q x (q x v), with q the vector part.
			Vector3 q = new Vector3(rotation.x, rotation.y, rotation.z);
			Vector3 t = 2f * Vector3.Cross(q, point);
			return point + rotation.w * t + Vector3.Cross(q, t);
		}
		#endregion

		#region Interpolation
		/// <summary>
		/// From a (t = 0) to b (t = 1) the short way round, blending the components and normalising;
		/// t is clamped to 0..1.
		/// </summary>
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
			Quaternion blend = new Quaternion(
				a.x + (sign * b.x - a.x) * t,
				a.y + (sign * b.y - a.y) * t,
				a.z + (sign * b.z - a.z) * t,
				a.w + (sign * b.w - a.w) * t);
			return Normalized(blend);
		}
		#endregion

		#region Helpers
		private static float WrapDegrees(float degrees)
		{
			degrees %= 360f;
			if(degrees < 0f) {
				degrees += 360f;
			}
			// -0.00001 % 360 + 360 rounds to 360 in float.
			return degrees >= 360f ? 0f : degrees;
		}

		private static Quaternion Normalized(Quaternion q)
		{
			float length = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			if(length < 1e-10f) {
				return identity;
			}
			return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
		}

		/// <summary>The smallest turn taking the unit direction from to the unit direction to.</summary>
		private static Quaternion ShortestTurn(Vector3 from, Vector3 to)
		{
			float cos = Vector3.Dot(from, to);
			if(cos < -0.99999f) {
				// Opposite: half a turn about any axis at right angles to from.
				Vector3 axis = Vector3.Cross(from, Mathf.Abs(from.x) < 0.9f ? Vector3.right : Vector3.up).normalized;
				return new Quaternion(axis.x, axis.y, axis.z, 0f);
			}
			Vector3 c = Vector3.Cross(from, to);
			return Normalized(new Quaternion(c.x, c.y, c.z, 1f + cos));
		}

		/// <summary>The rotation that takes x, y and z to the unit, mutually perpendicular r, u and f.</summary>
		private static Quaternion FromAxes(Vector3 r, Vector3 u, Vector3 f)
		{
			// Matrix with columns r, u, f; entry mRC is row R, column C.
			float m00 = r.x, m01 = u.x, m02 = f.x;
			float m10 = r.y, m11 = u.y, m12 = f.y;
			float m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			float s;
			if(trace > 0f) {
				s = Mathf.Sqrt(trace + 1f) * 2f;
				return Normalized(new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s));
			}
			if(m00 > m11 && m00 > m22) {
				s = Mathf.Sqrt(1f + m00 - m11 - m22) * 2f;
				return Normalized(new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s));
			}
			if(m11 > m22) {
				s = Mathf.Sqrt(1f + m11 - m00 - m22) * 2f;
				return Normalized(new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s));
			}
			s = Mathf.Sqrt(1f + m22 - m00 - m11) * 2f;
			return Normalized(new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s));
		}
		#endregion
	}
}
