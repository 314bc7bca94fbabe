// Stand-in for the Unity engine (UnityEngine): Application, Screen, SystemInfo, Handheld, TouchScreenKeyboard,
// Profiler, StackTraceUtility and RenderSettings. Not the real engine.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		static int sTargetFrameRate = 30;

		/// <summary>The device the game believes it runs on (Android: Escape is the back key).</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static int targetFrameRate { get { return sTargetFrameRate; } set { sTargetFrameRate = value; } }
		/// <summary>The last URL given to OpenURL (also printed as "OPEN URL url").</summary>
		public static string lastOpenedURL { get; private set; }

		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			Console.Out.WriteLine("OPEN URL " + url);
			Console.Out.Flush();
		}

		public static void Quit()
		{
			Console.Out.WriteLine("Application.Quit");
			Console.Out.Flush();
			EngineLoop.QuitRequested = true;
		}

		internal static void Reset()
		{
			sTargetFrameRate = 30;
			platform = RuntimePlatform.Android;
			lastOpenedURL = null;
		}
	}

	public sealed class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;

		internal static void Reset()
		{
			width = 1280;
			height = 720;
		}
	}

	public sealed class SystemInfo
	{
		public static int systemMemorySize { get { return 2048; } }
	}

	public sealed class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}

	public class TouchScreenKeyboard
	{
		static TouchScreenKeyboard sCurrent;

		string mText;
		bool mDone;
		bool mCanceled;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			sCurrent = new TouchScreenKeyboard();
			sCurrent.mText = text ?? string.Empty;
			return sCurrent;
		}

		public static TouchScreenKeyboard Open(string text) { return Open(text, TouchScreenKeyboardType.Default); }

		public static bool visible { get { return sCurrent != null && !sCurrent.mDone; } }
		public bool active { get { return this == sCurrent && !mDone; } set { if (!value) mDone = true; } }
		public bool done { get { return mDone; } }
		public bool wasCanceled { get { return mCanceled; } }
		public string text { get { return mText; } set { mText = value; } }

		/// <summary>Host: the person typed text and pressed done on the open keyboard. False when none is open.</summary>
		public static bool Submit(string text)
		{
			if (sCurrent == null || sCurrent.mDone) return false;
			sCurrent.mText = text ?? string.Empty;
			sCurrent.mDone = true;
			return true;
		}

		internal static void Reset() { sCurrent = null; }
	}

	public sealed class Profiler
	{
		public static uint usedHeapSize { get { return (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false)); } }
		public static int GetRuntimeMemorySize(Object o)
		{
			Texture t = o as Texture;
			return t != null ? t.width * t.height * 4 : 0;
		}
	}

	public class StackTraceUtility
	{
		public static string ExtractStackTrace() { return Environment.StackTrace; }
	}

	public sealed class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}
}
