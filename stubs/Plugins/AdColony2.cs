// Stand-in for the AdColony v2 video ads plugin: no video is ever available here.
using System;
using UnityEngine;

public static class AdColony2
{
	#region Events
	/// <summary>(shown, zoneId) when an attempt to play a video ends.</summary>
	public static event Action<bool, string> onAdAttemptFinished;
	/// <summary>(available, zoneId) when a zone's availability changes.</summary>
	public static event Action<bool, string> onAdAvailabilityChange;
	/// <summary>(zoneId) when a video starts playing.</summary>
	public static event Action<string> onAdStarted;
	/// <summary>(success, currencyName, currencyAmount, zoneId) when a video earns its reward.</summary>
	public static event Action<bool, string, int, string> onV4VCReward;
	#endregion

	#region Ads
	public static void Configure(string appId, params string[] zoneIds)
	{
		Debug.Log("AdColony: configured " + appId + " with zones " + string.Join(", ", zoneIds));
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return false;
	}

	/// <summary>
	/// No video is available, so the attempt ends at once unshown; returns whether a video plays.
	/// </summary>
	public static bool ShowV4VC(bool showPrePopup, string zoneId)
	{
		Debug.Log("AdColony: no video available in zone " + zoneId);
		if (onAdAttemptFinished != null)
		{
			onAdAttemptFinished(false, zoneId);
		}
		return false;
	}
	#endregion
}
