// Stand-in for the Unity engine's UnityException: the exception the engine throws.
using System;

namespace UnityEngine
{
	/// An error raised by the engine.
	public class UnityException : Exception
	{
		public UnityException()
		{
		}

		public UnityException(string message) : base(message)
		{
		}

		public UnityException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
