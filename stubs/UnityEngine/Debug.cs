// Stand-in for UnityEngine.Debug (Unity's engine is not here): the log goes to the console, or to a sink the host sets.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Where log lines go; the console unless the host or a test sets another.</summary>
		public static Action<string> Sink = Console.WriteLine;

		public static void Log(object message) { Sink?.Invoke(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogError(object message) { Log("Error: " + message); }
	}
}
