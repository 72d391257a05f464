// Stand-in for UnityEngine's Screen: the size in pixels (set by the host, 1024x768 at first) and the sleep timeout.
namespace UnityEngine
{
	public static class Screen
	{
		#region Fields
		private static int _width = 1024;
		private static int _height = 768;
		private static int _sleepTimeout = SleepTimeout.SystemSetting;
		#endregion

		#region Properties
		/// <summary>Settable by the host.</summary>
		public static int width
		{
			get { return _width; }
			set { _width = value; }
		}

		/// <summary>Settable by the host.</summary>
		public static int height
		{
			get { return _height; }
			set { _height = value; }
		}

		public static int sleepTimeout
		{
			get { return _sleepTimeout; }
			set { _sleepTimeout = value; }
		}
		#endregion

		internal static void Reset()
		{
			_width = 1024;
			_height = 768;
			_sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
}
