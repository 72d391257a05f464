// Stand-in for UnityEngine's Mathf: float maths in the engine's conventions (angles in radians, clamped Lerp).
namespace UnityEngine
{
	public static class Mathf
	{
		#region Constants
		public const float PI = (float)System.Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Infinity = float.PositiveInfinity;
		/// <summary>The smallest positive float.</summary>
		public static readonly float Epsilon = float.Epsilon;
		#endregion

		#region Basic
		public static float Abs(float f)
		{
			return System.Math.Abs(f);
		}

		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}

		public static float Sqrt(float f)
		{
			return (float)System.Math.Sqrt(f);
		}

		public static float Sin(float f)
		{
			return (float)System.Math.Sin(f);
		}

		public static float Cos(float f)
		{
			return (float)System.Math.Cos(f);
		}

		/// <summary>Rounds to the nearest whole number; halves go to the even one (2.5 gives 2).</summary>
		public static float Round(float f)
		{
			return (float)System.Math.Round(f);
		}

		/// <summary>Rounds as Round does.</summary>
		public static int RoundToInt(float f)
		{
			return (int)System.Math.Round(f);
		}

		public static int FloorToInt(float f)
		{
			return (int)System.Math.Floor(f);
		}

		/// <summary>True when a and b differ by less than a millionth of the larger one (or by a tiny amount near 0).</summary>
		public static bool Approximately(float a, float b)
		{
			float scale = System.Math.Max(Abs(a), Abs(b));
			return Abs(b - a) < System.Math.Max(0.000001f * scale, Epsilon * 8f);
		}
		#endregion

		#region Clamping
		public static float Clamp(float value, float min, float max)
		{
			if(value < min) {
				return min;
			}
			if(value > max) {
				return max;
			}
			return value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if(value < min) {
				return min;
			}
			if(value > max) {
				return max;
			}
			return value;
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}
		#endregion

		#region Interpolation
		/// <summary>From a (t = 0) to b (t = 1); t is clamped to 0..1.</summary>
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}

		/// <summary>Where value lies between a and b, clamped to 0..1; 0 when a equals b.</summary>
		public static float InverseLerp(float a, float b, float value)
		{
			if(a == b) {
				return 0f;
			}
			return Clamp01((value - a) / (b - a));
		}

		/// <summary>Like Lerp, but easing in and out (3t^2 - 2t^3).</summary>
		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = t * t * (3f - 2f * t);
			return from + (to - from) * t;
		}

		/// <summary>Moves current towards target by at most maxDelta, never past it.</summary>
		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if(Abs(target - current) <= maxDelta) {
				return target;
			}
			return current + System.Math.Sign(target - current) * maxDelta;
		}
		#endregion
	}
}
