using System;
using UnityEngine;

/// <summary>
/// The host: sets the save folder from its first argument, creates the first scene's one object
/// with HouseKeeper, then reads one command a line from standard input and runs the frames. The
/// game's log goes to standard output.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Application.persistentDataPath = args.Length > 0 ? args[0] : System.IO.Path.Combine(System.IO.Path.GetTempPath(), "frisbee-save");
		// The device gives the app its data folder.
		System.IO.Directory.CreateDirectory(Application.persistentDataPath);
		new GameObject("HouseKeeper").AddComponent<HouseKeeper>();
		EngineHost.Frame();

		string line;
		while ((line = Console.ReadLine()) != null && !EngineHost.quitRequested)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			Run(words);
		}

		Console.WriteLine("Top screen: " + UIController.instance.GetTopScreenName());
		return 0;
	}

	static void Run(string[] words)
	{
		switch (words[0])
		{
		case "frames":
			EngineHost.Frames(int.Parse(words[1]));
			break;
		case "send":
			Send(words[1], words[2], words.Length > 3 ? words[3] : null);
			EngineHost.Frame();
			break;
		case "mouse":
			EngineHost.SetMouse(float.Parse(words[2]), float.Parse(words[3]), words[1] == "down");
			EngineHost.Frame();
			break;
		case "accel":
			EngineHost.SetAcceleration(new Vector3(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3])));
			break;
		case "popup":
			DeviceUtility.AnswerPopup(words[1]);
			EngineHost.Frame();
			break;
		case "back":
			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Frame();
			break;
		case "focus":
			EngineHost.SetFocus(words[1] == "on");
			EngineHost.Frame();
			break;
		default:
			Console.WriteLine("Unknown command: " + words[0]);
			break;
		}
	}

	/// <summary>
	/// Delivers a button's message to the screen pushed under that name, as a button's
	/// UIButtonMessage does: the argument is a number, true or false, the name of an object under
	/// the screen (the button that was clicked), or else a word.
	/// </summary>
	static void Send(string screenName, string method, string arg)
	{
		Transform screen = UIController.instance.transform.Find(screenName);
		object value = null;
		int number;
		bool flag;
		if (arg == null)
		{
		}
		else if (int.TryParse(arg, out number))
		{
			value = number;
		}
		else if (bool.TryParse(arg, out flag))
		{
			value = flag;
		}
		else
		{
			Transform child = FindChild(screen, arg);
			value = child != null ? (object) child.gameObject : arg;
		}
		screen.gameObject.SendMessage(method, value, SendMessageOptions.RequireReceiver);
	}

	static Transform FindChild(Transform parent, string name)
	{
		foreach (Transform child in parent)
		{
			Transform found = child.name == name ? child : FindChild(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
