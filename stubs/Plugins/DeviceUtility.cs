// Stand-in for the native device-utility plugin: bundle version, save path and native popups (printed to the log; the host answers).
using System;
using System.Reflection;
using UnityEngine;

public static class DeviceUtility
{
	#region App
	public static string GetBundleVersion()
	{
		Assembly entry = Assembly.GetEntryAssembly();
		if (entry == null || entry.GetName().Version == null)
		{
			return "1.0";
		}
		return entry.GetName().Version.ToString(3);
	}

	public static string GetSavePath()
	{
		return Application.persistentDataPath;
	}
	#endregion

	#region Popups
	static Action<string> _popupCallback;

	/// <summary>True while a popup with a callback waits for the host's answer.</summary>
	public static bool popupOpen
	{
		get { return _popupCallback != null; }
	}

	public static void ShowNativePopup(string title, string message, string button)
	{
		Debug.Log("Popup: " + title + ": " + message + " [" + button + "]");
	}

	/// <summary>
	/// The callback gets the pressed button when the host calls AnswerPopup: "0" cancel, "1" ok.
	/// </summary>
	public static void ShowNativePopupWithCallback(Action<string> callback, string title, string message, string cancelButton, string okButton, string otherButton)
	{
		string buttons = " [" + cancelButton + "] [" + okButton + "]";
		if (otherButton != null)
		{
			buttons += " [" + otherButton + "]";
		}
		Debug.Log("Popup: " + title + ": " + message + buttons);
		_popupCallback = callback;
	}

	/// <summary>Host side: presses a button of the open popup ("1" is OK, "0" cancel).</summary>
	public static void AnswerPopup(string answer)
	{
		Action<string> callback = _popupCallback;
		_popupCallback = null;
		if (callback != null)
		{
			callback(answer);
		}
	}
	#endregion
}
