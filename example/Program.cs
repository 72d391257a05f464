using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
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
		// The store's listing of the game's coin packs, with the prices it shows.
		AppStore.AddProduct("coins_small", "$0.99");
		AppStore.AddProduct("coins_medium", "$2.99");
		AppStore.AddProduct("coins_large", "$6.99");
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
			Send(words[1], words[2], words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : null);
			EngineHost.Frame();
			break;
		case "mouse":
			EngineHost.SetMouse(float.Parse(words[2]), float.Parse(words[3]), words[1] == "down");
			EngineHost.Frame();
			break;
		case "accel":
			EngineHost.SetAcceleration(new Vector3(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3])));
			break;
		case "orient":
			EngineHost.SetOrientation((DeviceOrientation) Enum.Parse(typeof(DeviceOrientation), words[1]));
			EngineHost.Frame();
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
		case "touch":
			// touch X Y: a finger held there (tap steering); touch none lifts it.
			EngineHost.SetTouches(words[1] == "none" ? new Touch[0] : new[] { new Touch(0, new Vector2(float.Parse(words[1]), float.Parse(words[2])), TouchPhase.Stationary) });
			EngineHost.Frame();
			break;
		case "place":
			Place(words);
			EngineHost.Frame();
			break;
		case "enter":
		case "exit":
			// The disc's collider enters (or leaves) the trigger of the level's object of that name.
			Collider trigger = LevelObject(words[1]).GetComponent<Collider>();
			trigger.isTrigger = true;
			Collider disc = SceneController.instance.GetFrisbee().GetComponentInChildren<Collider>();
			if (words[0] == "enter")
			{
				EngineHost.EnterTrigger(trigger, disc);
			}
			else
			{
				EngineHost.ExitTrigger(trigger, disc);
			}
			EngineHost.Frame();
			break;
		case "hit":
			// hit OBJECT [LAYER]: the object, on the layer the scene gives it (10 world boundary,
			// 11 water, 15 lava), is in the flying disc's way for a frame.
			GameObject obstacle = LevelObject(words[1]);
			obstacle.layer = words.Length > 2 ? int.Parse(words[2]) : obstacle.layer;
			EngineHost.obstacle = obstacle.GetComponent<Collider>();
			EngineHost.Frame();
			EngineHost.obstacle = null;
			break;
		case "disc":
			// Prints where the disc is and how fast it goes.
			Frisbee frisbee = SceneController.instance.GetFrisbee();
			Console.WriteLine("Disc: " + (frisbee.isFlying ? "flying" : frisbee.isCrashed ? "crashed" : "not flying") + " at " + frisbee.transformCached.position + ", velocity " + frisbee.currentVelocity);
			break;
		case "show":
			// show PATH: whether that object of the UI (a path as for send, from the UIController)
			// is shown, with the widgets shown on it and in each of its children ([...], or - for a
			// hidden child): a label's text, a sprite's name.
			string path = string.Join(" ", words, 1, words.Length - 1);
			Transform part = FindPath(UIController.instance.transform, path);
			UIWidget own = part.GetComponent<UIWidget>();
			string shown = own != null ? Widgets(own) : "";
			foreach (Transform child in part)
			{
				shown += child.gameObject.activeInHierarchy ? " [" + Widgets(child.GetComponentsInChildren<UIWidget>()) + "]" : " -";
			}
			Console.WriteLine(path + ": " + (part.gameObject.activeInHierarchy ? "shown " + shown.Trim() : "hidden"));
			break;
		default:
			Console.WriteLine("Unknown command: " + words[0]);
			break;
		}
	}

	static string Widgets(params UIWidget[] widgets)
	{
		List<string> names = new List<string>();
		foreach (UIWidget widget in widgets)
		{
			UILabel label = widget as UILabel;
			names.Add(label != null ? "'" + label.text + "'" : widget.name);
		}
		return string.Join(" ", names);
	}

	/// <summary>
	/// The running level's root object (GameData names it).
	/// </summary>
	static Transform LevelRoot()
	{
		return GameObject.Find(GameData.GetLevelRootObjectName(PlayerData.instance.currentWorldIndex, PlayerData.instance.currentLevelIndex)).transform;
	}

	static GameObject LevelObject(string name)
	{
		return LevelRoot().Find(name).gameObject;
	}

	static readonly Dictionary<string, Component> _placed = new Dictionary<string, Component>();

	/// <summary>
	/// place OBJECT [SCRIPT [FIELD=VALUE...]]: the scene's object under the running level's root, with
	/// a collider and the script, its fields set as the scene sets them. A value is an enum name, a
	/// number, a word, names joined by commas for a list, or a placed object for a script field.
	/// </summary>
	static void Place(string[] words)
	{
		Type script = words.Length > 2 ? typeof(SceneController).Assembly.GetType(words[2]) : typeof(BoxCollider);
		_placed[words[1]] = EngineHost.Place(LevelRoot(), words[1], script, delegate(Component placed)
		{
			for (int i = 3; i < words.Length; i++)
			{
				string[] pair = words[i].Split('=');
				FieldInfo field = script.GetField(pair[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				Type type = field.FieldType;
				field.SetValue(placed, type.IsEnum ? Enum.Parse(type, pair[1]) : type == typeof(string[]) ? pair[1].Split(',')
					: typeof(Component).IsAssignableFrom(type) ? _placed[pair[1]] : Convert.ChangeType(pair[1], type, CultureInfo.InvariantCulture));
			}
		});
	}

	/// <summary>
	/// Delivers a button's message to the screen pushed under that name, as a button's
	/// UIButtonMessage does: the argument is a number, true or false, the name or path of an object
	/// under the screen (the button that was clicked; the rest of the line, as names may hold spaces),
	/// or else a word.
	/// </summary>
	static void Send(string screenName, string method, string arg)
	{
		// A screen, or an object under it by path (upgrades/backpack_footer(Clone)).
		string[] path = screenName.Split(new[] { '/' }, 2);
		Transform screen = UIController.instance.transform.Find(path[0]);
		if (path.Length > 1)
		{
			screen = FindPath(screen, path[1]);
		}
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
			Transform child = FindPath(screen, arg);
			value = child != null ? (object) child.gameObject : arg;
		}
		screen.gameObject.SendMessage(method, value, SendMessageOptions.RequireReceiver);
	}

	/// <summary>
	/// A name, or a path of names (grids1/3) where a name alone is not unique.
	/// </summary>
	static Transform FindPath(Transform parent, string path)
	{
		foreach (string name in path.Split('/'))
		{
			parent = parent != null ? FindChild(parent, name) : null;
		}
		return parent;
	}

	/// <summary>
	/// Depth first, a shown object before a hidden one of the same name (each screen has its own
	/// OverlayPanel, say).
	/// </summary>
	static Transform FindChild(Transform parent, string name)
	{
		Transform shown = FindChild(parent, name, true);
		return shown != null ? shown : FindChild(parent, name, false);
	}

	static Transform FindChild(Transform parent, string name, bool shownOnly)
	{
		foreach (Transform child in parent)
		{
			Transform found = child.name == name && (!shownOnly || child.gameObject.activeInHierarchy) ? child : FindChild(child, name, shownOnly);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
