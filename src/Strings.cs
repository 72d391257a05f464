using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's text by StringID. The English table ships inside the game as the resource
/// Strings.en.txt and is read on the first Get: one KEY=text entry a line, "\n" in a text is a
/// line break, lines starting with # are comments.
/// </summary>
public static class Strings
{
	#region Constants
	const string TABLE_RESOURCE = "Strings.en.txt";
	#endregion

	#region Fields - Private
	static Dictionary<StringID, string> _texts;
	static HashSet<StringID> _reportedMissing = new HashSet<StringID>();
	#endregion

	#region Public Methods
	/// <summary>
	/// A key with no text in the table logs an error the first time it is asked for and then
	/// answers with its own name.
	/// </summary>
	public static string Get(StringID id)
	{
		if (_texts == null)
		{
			_texts = Load();
		}

		string text;
		if (_texts.TryGetValue(id, out text))
		{
			return text;
		}

		if (_reportedMissing.Add(id))
		{
			Debug.LogError("Strings: no text for " + id);
		}
		return id.ToString();
	}
	#endregion

	#region Private Methods
	static Dictionary<StringID, string> Load()
	{
		Dictionary<StringID, string> texts = new Dictionary<StringID, string>();

		using (Stream stream = typeof(Strings).Assembly.GetManifestResourceStream(TABLE_RESOURCE))
		{
			if (stream == null)
			{
				Debug.LogError("Strings: string table " + TABLE_RESOURCE + " not found");
				return texts;
			}

			using (StreamReader reader = new StreamReader(stream))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line.Length == 0 || line[0] == '#')
					{
						continue;
					}

					int split = line.IndexOf('=');
					StringID id;
					if (split > 0 && Enum.TryParse(line.Substring(0, split), out id))
					{
						texts[id] = line.Substring(split + 1).Replace("\\n", "\n");
					}
					else
					{
						Debug.LogWarning("Strings: skipped line \"" + line + "\"");
					}
				}
			}
		}

		return texts;
	}
	#endregion
}
