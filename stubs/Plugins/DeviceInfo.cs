// Stand-in for the native device-info plugin: a phone-sized screen unless the host says otherwise.
public static class DeviceInfo
{
	#region Screen
	static float _pixelDensity = 160f;

	/// <summary>Screen pixels per inch; the host may set it.</summary>
	public static float pixelDensity
	{
		get { return _pixelDensity; }
		set { _pixelDensity = value; }
	}

	public static bool isIPad()
	{
		return false;
	}
	#endregion
}
