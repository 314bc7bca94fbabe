// Stand-in for the Unity engine (UnityEngine): UnityEngine.Debug, printing to standard error. Not the real engine.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		static void Write(string kind, object message)
		{
			Console.Error.WriteLine(kind + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("", message); }
		public static void LogError(object message) { Write("Error: ", message); }
	}
}
