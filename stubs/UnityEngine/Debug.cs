// Stand-in for the Unity engine's Debug: log lines go to the console (stdout).
using System;

namespace UnityEngine
{
	/// Logging to the console.
	public sealed class Debug
	{
		private static readonly object s_lock = new object();

		public static void Log(object message)
		{
			Write(string.Empty, message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", message);
		}

		public static void LogError(object message)
		{
			Write("Error: ", message);
		}

		/// Draws only in the editor's scene view, so nothing happens here.
		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		private static void Write(string prefix, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			lock (s_lock)
			{
				Console.Out.WriteLine(prefix + text);
			}
		}
	}
}
