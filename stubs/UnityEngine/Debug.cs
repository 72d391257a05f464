// Stand-in for UnityEngine's Debug: every message is one line on Console.Out, warnings and errors marked.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Writes each message as one line of standard output; the context argument is ignored, unlike
	/// Unity, which links the message to that object.
	/// </summary>
	public static class Debug
	{
		#region Log
		public static void Log(object message)
		{
			Write("", message);
		}

		public static void Log(object message, Object context)
		{
			Write("", message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", message);
		}

		public static void LogWarning(object message, Object context)
		{
			Write("Warning: ", message);
		}

		public static void LogError(object message)
		{
			Write("Error: ", message);
		}

		public static void LogError(object message, Object context)
		{
			Write("Error: ", message);
		}
		#endregion

		#region Output
		private static void Write(string prefix, object message)
		{
			Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}
		#endregion
	}
}
