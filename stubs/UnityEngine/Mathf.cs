// Stand-in for the Unity engine (UnityEngine): Mathf, Random and LayerMask. Not the real engine.
using System;

namespace UnityEngine
{
	public struct Mathf
	{
		public const float PI = 3.14159274f;
		public const float Deg2Rad = 0.0174532924f;
		public const float Rad2Deg = 57.29578f;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
	}

	public static class Random
	{
		static System.Random sRandom = new System.Random();

		/// <summary>Makes the sequence repeatable (tests).</summary>
		public static int seed { set { sRandom = new System.Random(value); } }

		public static int Range(int min, int max) { return max <= min ? min : sRandom.Next(min, max); }
		/// <summary>
		/// NextDouble stays below 1, so max itself never comes back; Unity's float Range can return
		/// max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)sRandom.NextDouble() * (max - min); }
	}

	public struct LayerMask
	{
		// The layer names the game asks for, numbered as a project would have them (built-ins first).
		static readonly string[] sNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		static readonly System.Collections.Generic.Dictionary<string, int> sExtra = new System.Collections.Generic.Dictionary<string, int>();

		public int value;

		public static int NameToLayer(string layerName)
		{
			if (layerName == null) return -1;
			int i = Array.IndexOf(sNames, layerName);
			if (i >= 0 && layerName.Length > 0) return i;
			lock (sExtra)
			{
				int n;
				// Unknown names get layers from 8 upward, capped at 31; Unity returns -1 for a
				// layer that is not defined.
				if (!sExtra.TryGetValue(layerName, out n)) { n = 8 + sExtra.Count; if (n > 31) n = 31; sExtra[layerName] = n; }
				return n;
			}
		}

		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { LayerMask m; m.value = v; return m; }
	}
}
