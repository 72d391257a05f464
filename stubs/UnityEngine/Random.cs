// Stand-in for UnityEngine's Random: one shared generator, seedable with InitState for repeatable runs.
namespace UnityEngine
{
	public static class Random
	{
		#region Fields
		private static System.Random _generator = new System.Random();
		#endregion

		#region Methods
		/// <summary>Restarts the generator from seed, so the numbers that follow repeat from run to run.</summary>
		public static void InitState(int seed)
		{
			_generator = new System.Random(seed);
		}

		/// <summary>A whole number from min up to but not including max; min when max is not above min.</summary>
		public static int Range(int min, int max)
		{
			if(max <= min) {
				return min;
			}
			return _generator.Next(min, max);
		}
		#endregion

		#region Properties
		/// <summary>A number from 0 to 1, both included.</summary>
		public static float value
		{
			get { return _generator.Next(0, (1 << 24) + 1) / (float)(1 << 24); }
		}

		/// <summary>A direction of length 1, every direction equally likely.</summary>
		public static Vector3 onUnitSphere
		{
			get {
				float z = value * 2f - 1f;
				float angle = value * 2f * Mathf.PI;
				float r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), z);
			}
		}
		#endregion
	}
}
