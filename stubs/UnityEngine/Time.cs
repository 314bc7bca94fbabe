// Stand-in for the Unity engine (UnityEngine): Time, driven by the frame loop (deltaTime = timeScale /
// captureFramerate, else / Application.targetFrameRate, default 30 frames a second). Not the real engine.
namespace UnityEngine
{
	public sealed class Time
	{
		static float sTime;
		static float sUnscaledTime;
		static float sTimeScale = 1f;
		static int sFrameCount;

		public static float unscaledDeltaTime
		{
			get
			{
				int f = captureFramerate > 0 ? captureFramerate : Application.targetFrameRate;
				return 1f / (f > 0 ? f : 30);
			}
		}

		public static float deltaTime { get { return unscaledDeltaTime * sTimeScale; } }
		public static float time { get { return sTime; } }
		public static int frameCount { get { return sFrameCount; } }
		public static float timeScale { get { return sTimeScale; } set { sTimeScale = value < 0f ? 0f : value; } }
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static int captureFramerate { get; set; }

		internal static void BeginFrame()
		{
			sFrameCount++;
			sTime += deltaTime;
			sUnscaledTime += unscaledDeltaTime;
		}

		internal static void Reset()
		{
			sTime = 0f;
			sUnscaledTime = 0f;
			sTimeScale = 1f;
			sFrameCount = 0;
			maximumDeltaTime = 0.3333333f;
			captureFramerate = 0;
		}
	}
}
