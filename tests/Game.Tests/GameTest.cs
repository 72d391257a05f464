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
	readonly StringWriter _log = new StringWriter();
	readonly TextWriter _console = Console.Out;

	protected GameTest()
	{
		EngineHost.Reset();
		dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Application.persistentDataPath = dataPath;
		PlayerData.Clear();
		SetStatic(typeof(GameController), "_instance", null);
		object queue = typeof(UINotificationManager).GetField("_queue", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		queue.GetType().GetMethod("Clear").Invoke(queue, null);
		SetStatic(typeof(UINotificationManager), "_isShowing", false);
		Console.SetOut(_log);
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
		EngineHost.Reset();
		if (Directory.Exists(dataPath))
		{
			Directory.Delete(dataPath, true);
		}
	}
}
