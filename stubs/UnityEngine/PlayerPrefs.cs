// Stand-in for UnityEngine's PlayerPrefs: a key-value store kept in memory and written to playerprefs.txt under Application.persistentDataPath on each change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private const string FILE_NAME = "playerprefs.txt";

		// Null until first used; then read from the file (one escaped key=value line each).
		private static Dictionary<string, string> _values;

		#region Get and set
		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			string text;
			int value;
			if (values.TryGetValue(key, out text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			{
				return value;
			}
			return defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value.ToString(CultureInfo.InvariantCulture);
			// Every change writes the whole file at once, unlike Unity, which keeps changes in
			// memory until Save is called or the application quits.
			Save();
		}

		public static string GetString(string key, string defaultValue)
		{
			string text;
			return values.TryGetValue(key, out text) ? text : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value ?? "";
			Save();
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			values.Clear();
			// Here too the emptied store reaches the file immediately, where Unity would wait for
			// Save or quitting.
			Save();
		}
		#endregion

		#region File
		private static Dictionary<string, string> values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, string>();
					string path = Path.Combine(Application.persistentDataPath, FILE_NAME);
					if (File.Exists(path))
					{
						foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
						{
							int i = 0;
							string key = Unescape(line, ref i, true);
							_values[key] = Unescape(line, ref i, false);
						}
					}
				}
				return _values;
			}
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
			{
				lines.Add(Escape(pair.Key) + "=" + Escape(pair.Value));
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(Path.Combine(Application.persistentDataPath, FILE_NAME), lines, Encoding.UTF8);
		}

		private static string Escape(string text)
		{
			return text.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\=");
		}

		/// <summary>Reads from i up to an unescaped '=' (when stopAtEquals) or the end of the line.</summary>
		private static string Unescape(string line, ref int i, bool stopAtEquals)
		{
			StringBuilder text = new StringBuilder();
			for (; i < line.Length; i++)
			{
				char c = line[i];
				if (c == '\\' && i + 1 < line.Length)
				{
					c = line[++i];
					text.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else if (c == '=' && stopAtEquals)
				{
					i++;
					break;
				}
				else
				{
					text.Append(c);
				}
			}
			return text.ToString();
		}

		/// <summary>Forgets the cache; the next use reads the file again.</summary>
		internal static void Forget()
		{
			_values = null;
		}
		#endregion
	}
}
