// Stand-in for UnityEngine's Vector3: a 3D vector in the engine's left-handed space (x right, y up, z forward).
namespace UnityEngine
{
	public struct Vector3
	{
		#region Fields
		public float x;
		public float y;
		public float z;
		#endregion

		#region Construction
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		#endregion

		#region Directions
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }

		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }

		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }

		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }
		#endregion

		#region Length
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }

		/// <summary>This direction with length 1; zero when the vector is too short to have a direction.</summary>
		public Vector3 normalized
		{
			get {
				float length = magnitude;
				if(length > 0.00001f) {
					return this / length;
				}
				return zero;
			}
		}
		#endregion

		#region Operators
		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator -(Vector3 a)
		{
			return new Vector3(-a.x, -a.y, -a.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator *(float d, Vector3 a)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator /(Vector3 a, float d)
		{
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}
		#endregion

		#region Products and angles
		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		/// <summary>The vector perpendicular to both; Cross(up, forward) is right.</summary>
		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		/// <summary>The angle between two directions in degrees, 0 to 180; 90 when either is zero.</summary>
		public static float Angle(Vector3 from, Vector3 to)
		{
			// A (nearly) zero vector has the zero vector as its direction, which is square to any other.
			if(from.sqrMagnitude <= 1e-10f || to.sqrMagnitude <= 1e-10f) {
				return 90f;
			}
			float lengths = Mathf.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			float cos = Mathf.Clamp(Dot(from, to) / lengths, -1f, 1f);
			return (float)System.Math.Acos(cos) * Mathf.Rad2Deg;
		}

		/// <summary>inDirection bounced off a surface with the unit normal inNormal.</summary>
		public static Vector3 Reflect(Vector3 inDirection, Vector3 inNormal)
		{
			return inDirection - 2f * Dot(inNormal, inDirection) * inNormal;
		}
		#endregion

		#region Movement
		/// <summary>From a (t = 0) to b (t = 1); t is clamped to 0..1.</summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		/// <summary>
		/// Turns current towards target by at most maxRadiansDelta and changes its length towards
		/// target's by at most maxMagnitudeDelta, overshooting neither.
		/// </summary>
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
		{
			float currentLength = current.magnitude;
			float targetLength = target.magnitude;
			float newLength = Mathf.MoveTowards(currentLength, targetLength, maxMagnitudeDelta);
			if(currentLength < 0.00001f || targetLength < 0.00001f) {
				// No direction to turn from or to: move the point straight.
				Vector3 toTarget = target - current;
				float distance = toTarget.magnitude;
				if(distance <= maxMagnitudeDelta || distance < 0.00001f) {
					return target;
				}
				return current + toTarget * (maxMagnitudeDelta / distance);
			}
			Vector3 from = current / currentLength;
			Vector3 to = target / targetLength;
			float cos = Mathf.Clamp(Dot(from, to), -1f, 1f);
			float angle = (float)System.Math.Acos(cos);
			if(angle <= maxRadiansDelta) {
				return to * newLength;
			}
			// The unit direction at right angles to from, in the plane that holds from and to.
			Vector3 side = to - from * cos;
			if(side.sqrMagnitude < 1e-10f) {
				// Opposite directions: any plane holding from will do.
				side = Cross(from, Mathf.Abs(from.x) < 0.9f ? right : up);
			}
			side = side.normalized;
			Vector3 turned = from * Mathf.Cos(maxRadiansDelta) + side * Mathf.Sin(maxRadiansDelta);
			return turned * newLength;
		}

		/// <summary>
		/// Moves current towards target like a critically damped spring that settles in about
		/// smoothTime seconds, over this frame's Time.deltaTime; currentVelocity carries the speed
		/// from call to call. The result never passes the target.
		/// </summary>
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			float deltaTime = Time.deltaTime;
			smoothTime = System.Math.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float step = omega * deltaTime;
			// A close approximation of exp(-step).
			float decay = 1f / (1f + step + 0.48f * step * step + 0.235f * step * step * step);
			Vector3 offset = current - target;
			Vector3 drive = (currentVelocity + omega * offset) * deltaTime;
			currentVelocity = (currentVelocity - omega * drive) * decay;
			Vector3 result = target + (offset + drive) * decay;
			// Went past the target: stop on it.
			if(Dot(target - current, result - target) > 0f) {
				result = target;
				currentVelocity = zero;
			}
			return result;
		}
		#endregion

		#region Text
		/// <summary>As the engine prints it, e.g. "(1.0, 2.5, -3.0)".</summary>
		public override string ToString()
		{
			System.IFormatProvider culture = System.Globalization.CultureInfo.InvariantCulture;
			return "(" + x.ToString("F1", culture) + ", " + y.ToString("F1", culture) + ", " + z.ToString("F1", culture) + ")";
		}
		#endregion
	}
}
