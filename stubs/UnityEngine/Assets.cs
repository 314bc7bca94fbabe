// Stand-in for the Unity engine (UnityEngine): the asset types (textures, materials, fonts, meshes,
// audio and animation clips, curves, text assets). The art is absent, so these are blank holders.
// Not the real engine.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		[SerializeField] internal int mWidth = 2;
		[SerializeField] internal int mHeight = 2;

		public int width { get { return mWidth; } set { mWidth = value; } }
		public int height { get { return mHeight; } set { mHeight = value; } }
		public int anisoLevel { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		Color[] mPixels;

		internal Texture2D() { }


		Color[] Pixels()
		{
			if (mPixels == null || mPixels.Length != mWidth * mHeight) mPixels = new Color[Math.Max(0, mWidth * mHeight)];
			return mPixels;
		}

		public Color GetPixel(int x, int y)
		{
			if (mWidth <= 0 || mHeight <= 0) return Color.clear;
			// Out-of-range coordinates are always clamped to the nearest edge in this stub, unlike
			// Unity, where the texture's wrap mode decides between clamping and repeating.
			x = Mathf.Clamp(x, 0, mWidth - 1);
			y = Mathf.Clamp(y, 0, mHeight - 1);
			return Pixels()[y * mWidth + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= mWidth || y >= mHeight) return;
			Pixels()[y * mWidth + x] = color;
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which uploads the changed pixels to the
		/// graphics card; GetPixel here reads SetPixel's values straight back without it.
		/// </summary>
		public void Apply() { }
	}

	public class RenderTexture : Texture
	{
		/// <summary>
		/// Depth and format are ignored in this stub, while Unity keeps them on the texture.
		/// </summary>
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			mWidth = width;
			mHeight = height;
		}


		public int antiAliasing { get; set; } = 1;
		/// <summary>
		/// Always reports success without allocating anything, unlike Unity, which creates the
		/// hardware texture here.
		/// </summary>
		public bool Create() { return true; }
		public void Release() { }
	}

	public class Material : Object
	{
		[SerializeField] Color mColor = Color.white;

		internal Material() { }

		[field: SerializeField] public Texture mainTexture { get; set; }
		public Color color { get { return mColor; } set { mColor = value; } }

	}

	public class Mesh : Object
	{
		int[] mIndices = new int[0];

		public int[] triangles { get { return mIndices; } set { mIndices = value ?? new int[0]; } }

		/// <summary>
		/// Topology and submesh are ignored in this stub, so every call replaces the single index
		/// list; Unity keeps indices per submesh with the given topology.
		/// </summary>
		public void SetIndices(int[] indices, MeshTopology topology, int submesh) { mIndices = indices ?? new int[0]; }
	}

	/// <summary>Blank sound: no samples, 0 seconds long unless set.</summary>
	public class AudioClip : Object
	{
		[SerializeField] internal float mLength;
		public float length { get { return mLength; } }
		/// <summary>
		/// Fixed at 44100 in this stub, while Unity reports each clip's own sample rate.
		/// </summary>
		public int frequency { get { return 44100; } }
		public int samples { get { return (int)(mLength * frequency); } }
	}

	/// <summary>A clip made at run time keeps its curves; its length is the last key's time.</summary>
	public class AnimationClip : Object
	{
		[SerializeField] float mLength;
		readonly List<KeyValuePair<string, AnimationCurve>> mCurves = new List<KeyValuePair<string, AnimationCurve>>();

		public float length { get { return mLength; } }
		public WrapMode wrapMode { get; set; }

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			mCurves.Add(new KeyValuePair<string, AnimationCurve>(relativePath + "|" + (type != null ? type.Name : "") + "|" + propertyName, curve));
			if (curve != null)
				foreach (Keyframe k in curve.keys) if (k.time > mLength) mLength = k.time;
		}
	}

	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	/// <summary>A Hermite curve through its keys, clamped outside them.</summary>
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField] Keyframe[] mKeys;

		public AnimationCurve(params Keyframe[] keys)
		{
			mKeys = keys != null ? (Keyframe[])keys.Clone() : new Keyframe[0];
			Array.Sort(mKeys, (a, b) => a.time.CompareTo(b.time));
		}

		public AnimationCurve() : this(new Keyframe[0]) { }

		public Keyframe[] keys { get { return (Keyframe[])mKeys.Clone(); } set { mKeys = value != null ? (Keyframe[])value.Clone() : new Keyframe[0]; Array.Sort(mKeys, (a, b) => a.time.CompareTo(b.time)); } }
		public int length { get { return mKeys.Length; } }



		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float t = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, t), new Keyframe(timeEnd, valueEnd, t, 0f));
		}

		public float Evaluate(float time)
		{
			if (mKeys.Length == 0) return 0f;
			if (time <= mKeys[0].time) return mKeys[0].value;
			Keyframe last = mKeys[mKeys.Length - 1];
			if (time >= last.time) return last.value;
			for (int i = 0; i < mKeys.Length - 1; i++)
			{
				Keyframe a = mKeys[i], b = mKeys[i + 1];
				if (time > b.time) continue;
				float dt = b.time - a.time;
				if (dt <= 0f) return b.value;
				float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
				return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent
					+ (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
			}
			return last.value;
		}
	}

	/// <summary>A text or binary file from Resources (or an asset bundle).</summary>
	public class TextAsset : Object
	{
		byte[] mBytes = new byte[0];

		public TextAsset() { }

		/// <summary>Stand-in helper (Resources, AssetBundle): a text asset holding these bytes.</summary>
		public static TextAsset Create(string name, byte[] bytes)
		{
			TextAsset t = new TextAsset();
			t.mName = name;
			t.mBytes = bytes ?? new byte[0];
			return t;
		}

		public byte[] bytes { get { return mBytes; } }

		public string text
		{
			get
			{
				int start = mBytes.Length >= 3 && mBytes[0] == 0xEF && mBytes[1] == 0xBB && mBytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(mBytes, start, mBytes.Length - start);
			}
		}

		public override string ToString() { return text; }
	}
}
