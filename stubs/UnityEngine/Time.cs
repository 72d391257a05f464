// Stand-in for UnityEngine's Time: game time advances by EngineHost.frameTime times timeScale each frame, real time by the frame time.
namespace UnityEngine
{
	public static class Time
	{
		#region Fields
		internal static double _time;
		private static double _realtime;
		internal static float _deltaTime = 0.02f;
		private static float _fixedDeltaTime = 0.02f;
		private static float _timeScale = 1f;
		#endregion

		#region Properties
		/// <summary>The scaled length of this frame; fixedDeltaTime during the fixed step.</summary>
		public static float deltaTime
		{
			get { return EngineHost._inFixedStep ? _fixedDeltaTime : _deltaTime; }
		}

		public static float time
		{
			get { return (float)_time; }
		}

		public static float fixedDeltaTime
		{
			get { return _fixedDeltaTime; }
			set { _fixedDeltaTime = value; }
		}

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = value; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)_realtime; }
		}
		#endregion

		#region Host
		internal static void Advance(float step)
		{
			_time += step * _timeScale;
			_realtime += step;
		}

		internal static void Reset()
		{
			_time = 0;
			_realtime = 0;
			_deltaTime = 0.02f;
			_fixedDeltaTime = 0.02f;
			_timeScale = 1f;
		}
		#endregion
	}
}
