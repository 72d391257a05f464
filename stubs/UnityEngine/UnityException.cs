// Stand-in for UnityEngine's UnityException: the exception type the engine (and the game) throws.
using System;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}
}
