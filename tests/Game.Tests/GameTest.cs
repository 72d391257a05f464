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
		typeof(GameController).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Console.SetOut(_log);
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
