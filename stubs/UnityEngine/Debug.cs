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
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { EngineLoop.LogException(exception); }
		public static void LogException(Exception exception, Object context) { EngineLoop.LogException(exception); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void Break() { }
	}
}
