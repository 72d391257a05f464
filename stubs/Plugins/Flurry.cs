// Stand-in for the Flurry analytics plugin: each event is written to the log instead of being sent.
using System.Collections.Generic;
using UnityEngine;

namespace Seltalio.Plugins.Flurry
{
	public static class Flurry
	{
		#region Events
		public static void LogEventWithAParameter(string eventName, string paramName, string paramValue)
		{
			LogEvent(eventName, new string[] { paramName }, new string[] { paramValue });
		}

		/// <summary>
		/// keys and values are ";"-separated lists; the n-th key goes with the n-th value.
		/// </summary>
		public static void LogEventWithSeveralParameters(string eventName, string keys, string values)
		{
			LogEvent(eventName, keys.Split(';'), values.Split(';'));
		}
		#endregion

		#region Log
		static void LogEvent(string eventName, string[] keys, string[] values)
		{
			List<string> pairs = new List<string>();
			for (int i = 0; i < keys.Length && i < values.Length; i++)
			{
				pairs.Add(keys[i] + "=" + values[i]);
			}
			Debug.Log("Flurry: " + eventName + " {" + string.Join(", ", pairs) + "}");
		}
		#endregion
	}
}
