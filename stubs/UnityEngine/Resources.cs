// Stand-in for UnityEngine's Resources: the project has no assets, so a load answers a blank placeholder prefab or a blank asset, one per path and type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

		/// <summary>A blank placeholder prefab, not in the scene (no life cycle, not found by GameObject.Find); a blank material under materials/.</summary>
		public static Object Load(string path)
		{
			// The game keeps its materials, and only them, under materials/.
			return Load(path, path.StartsWith("materials/") ? typeof(Material) : typeof(GameObject));
		}

		/// <summary>A placeholder prefab for GameObject, else a blank asset of the type, named after the path's last part.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object loaded;
			if (_loaded.TryGetValue(key, out loaded) && loaded)
			{
				return loaded;
			}
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object))
			{
				loaded = new GameObject(name, false, true);
			}
			else if (typeof(Object).IsAssignableFrom(systemTypeInstance) && !typeof(Component).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract)
			{
				loaded = (Object)Activator.CreateInstance(systemTypeInstance, true);
				loaded.name = name;
			}
			else
			{
				return null;
			}
			_loaded[key] = loaded;
			return loaded;
		}

		internal static void Clear()
		{
			_loaded.Clear();
		}
	}
}
