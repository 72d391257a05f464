using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Writes and reads a dictionary from enum keys to strings: a count, then each key as its int value
/// followed by its string.
/// </summary>
public static class BinaryIOExtensions
{
	public static void WriteEnumStringDictionary<TEnum>(this BinaryWriter writer, Dictionary<TEnum, string> dictionary) where TEnum : struct
	{
		writer.Write(dictionary.Count);

		foreach (KeyValuePair<TEnum, string> pair in dictionary)
		{
			writer.Write(Convert.ToInt32(pair.Key));
			writer.Write(pair.Value);
		}
	}

	public static Dictionary<TEnum, string> ReadEnumStringDictionary<TEnum>(this BinaryReader reader) where TEnum : struct
	{
		int count = reader.ReadInt32();
		Dictionary<TEnum, string> dictionary = new Dictionary<TEnum, string>(count);

		for (int i = 0; i < count; i++)
		{
			TEnum key = (TEnum) Enum.ToObject(typeof(TEnum), reader.ReadInt32());
			dictionary[key] = reader.ReadString();
		}

		return dictionary;
	}
}
