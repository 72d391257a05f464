using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with a blank engine, an empty save folder of its own and no game singletons,
/// as a fresh install would, and reads the game's log through log.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath;
	static readonly EarnCurrencyData.EarnCurrencyProfile[] _earners = EarnCurrencyData.profiles;
	readonly StringWriter _log = new StringWriter();
	readonly TextWriter _console = Console.Out;

	protected GameTest()
	{
		EngineHost.Reset();
		dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Application.persistentDataPath = dataPath;
		PlayerData.Clear();
		// What outlasts a test in statics: the game's controller and options (read again from the
		// fresh PlayerPrefs), the notification queue, the device's orientation, the store with its
		// products and purchases, the in-app manager, the ad plugin's events and the earn offers.
		SetStatic(typeof(GameController), "_instance", null);
		EarnCurrencyData.profiles = _earners;
		ForgetOptions();
		object queue = Static<object>(typeof(UINotificationManager), "_queue");
		queue.GetType().GetMethod("Clear").Invoke(queue, null);
		SetStatic(typeof(UINotificationManager), "_isShowing", false);
		SetStatic(typeof(HouseKeeper), "_lastLandscapeDeviceOrientation", DeviceOrientation.LandscapeLeft);
		foreach (string field in new[] { "productsReceived", "productsFailed", "purchaseCompleted", "purchaseFailed" })
		{
			SetStatic(typeof(AppStore), field, null);
		}
		Static<System.Collections.IDictionary>(typeof(AppStore), "_products").Clear();
		Static<System.Collections.IList>(typeof(AppStore), "_pendingPurchases").Clear();
		SetStatic(typeof(InAppManager), "_instance", null);
		foreach (string field in new[] { "onAdAttemptFinished", "onAdAvailabilityChange", "onAdStarted", "onV4VCReward" })
		{
			SetStatic(typeof(AdColony2), field, null);
		}
		AdColonySelector._eventsAdded = false;
		Console.SetOut(_log);
	}

	/// <summary>
	/// The options are read again from PlayerPrefs on their next use, as at a new start.
	/// </summary>
	protected static void ForgetOptions()
	{
		SetStatic(typeof(GameController), "_optionsLoaded", false);
	}

	protected static T Static<T>(Type type, string field)
	{
		return (T) type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	}

	static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
	}

	/// <summary>
	/// Starts the game as the first scene does, with the HouseKeeper object, and runs frames until
	/// the front menu shows.
	/// </summary>
	protected void StartTheGame()
	{
		new GameObject("HouseKeeper").AddComponent<HouseKeeper>();
		RunUntil(delegate { return top == UIController.SCREEN_FRONT; });
	}

	protected void RunUntil(Func<bool> done, int maxFrames = 1000)
	{
		for (int i = 0; i < maxFrames && !done(); i++)
		{
			EngineHost.Frame();
		}
		Assert.True(done(), "Not reached in " + maxFrames + " frames. Log:\n" + log);
	}

	protected string top
	{
		get { return UIController.instance.GetTopScreenName(); }
	}

	protected T Screen<T>(string name) where T : Component
	{
		return UIController.instance.transform.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// Delivers a button's message to the screen pushed under that name, as its UIButtonMessage
	/// does, and runs a frame.
	/// </summary>
	protected void Send(string screen, string method, object value = null)
	{
		UIController.instance.transform.Find(screen).gameObject.SendMessage(method, value, SendMessageOptions.RequireReceiver);
		EngineHost.Frame();
	}

	protected string log
	{
		get { return _log.ToString(); }
	}

	public virtual void Dispose()
	{
		Console.SetOut(_console);
		ForgetOptions();
		EngineHost.Reset();
		if (Directory.Exists(dataPath))
		{
			Directory.Delete(dataPath, true);
		}
	}
}
