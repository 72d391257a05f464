// Stand-in for UnityEngine's Application: level loading (a loaded scene is blank), the platform and save path (set by the host), OpenURL and Quit.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		#region Fields
		private static string _loadedLevelName = "";
		private static RuntimePlatform _platform = RuntimePlatform.OSXEditor;
		private static string _persistentDataPath = Path.Combine(Path.GetTempPath(), "persistent-data");
		#endregion

		#region Properties
		public static bool isPlaying
		{
			get { return true; }
		}

		public static string loadedLevelName
		{
			get { return _loadedLevelName; }
		}

		/// <summary>Settable by the host; OSXEditor at first.</summary>
		public static RuntimePlatform platform
		{
			get { return _platform; }
			set { _platform = value; }
		}

		/// <summary>Settable by the host; where PlayerPrefs and the save files live.</summary>
		public static string persistentDataPath
		{
			get { return _persistentDataPath; }
			set { _persistentDataPath = value; }
		}
		#endregion

		#region Levels
		/// <summary>Destroys every root object not kept with DontDestroyOnLoad and forgets the Find placeholders; the new scene is blank.</summary>
		public static void LoadLevel(string name)
		{
			foreach (GameObject root in EngineHost._roots.ToArray())
			{
				if (!root._keepOnLoad)
				{
					Object.Destroy(root);
				}
			}
			EngineHost._findPlaceholders.Clear();
			_loadedLevelName = name;
		}
		#endregion

		#region Outside the app
		public static void OpenURL(string url)
		{
			Debug.Log("Application: open URL " + url);
			EngineHost.lastOpenedURL = url;
		}

		public static void Quit()
		{
			Debug.Log("Application: quit requested");
			EngineHost.quitRequested = true;
		}
		#endregion

		internal static void Reset()
		{
			_loadedLevelName = "";
			_platform = RuntimePlatform.OSXEditor;
		}
	}
}
