// Stand-in for the Unity engine (UnityEngine): the built-in components (Camera, Light, Animation, Animator,
// AudioSource, renderers, colliders, particles) as plain holders of what is set; nothing is drawn or heard.
// Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[field: SerializeField] public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		[field: SerializeField] public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		[field: SerializeField] public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		[field: SerializeField] public float depth { get; set; }
		[field: SerializeField] public float fieldOfView { get; set; } = 60f;
		[field: SerializeField] public bool orthographic { get; set; }
		[field: SerializeField] public float orthographicSize { get; set; } = 5f;
		[field: SerializeField] public int cullingMask { get; set; } = -1;
		[field: SerializeField] public float nearClipPlane { get; set; } = 0.3f;
		[field: SerializeField] public RenderTexture targetTexture { get; set; }
		[SerializeField] float mAspect = -1f;

		public float aspect
		{
			get { return mAspect > 0f ? mAspect : (pixelHeight > 0f ? pixelWidth / pixelHeight : 1f); }
			set { mAspect = value; }
		}

		public Rect pixelRect
		{
			get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
		}

		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }

		public static Camera main
		{
			get
			{
				foreach (Object o in EngineLoop.FindSceneObjects(typeof(Camera), false))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}


		// Camera-space half extents of the view at distance z.
		void HalfExtents(float z, out float hw, out float hh)
		{
			hh = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			hw = hh * aspect;
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float hw, hh;
			HalfExtents(v.z, out hw, out hh);
			Vector3 local = new Vector3((v.x * 2f - 1f) * hw, (v.y * 2f - 1f) * hh, v.z);
			Transform t = transform;
			return t.position + t.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (p - t.position);
			float hw, hh;
			HalfExtents(local.z, out hw, out hh);
			if (hw == 0f || hh == 0f) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3((local.x / hw + 1f) * 0.5f, (local.y / hh + 1f) * 0.5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 s)
		{
			Rect r = pixelRect;
			return new Vector3(r.width != 0f ? (s.x - r.x) / r.width : 0f, r.height != 0f ? (s.y - r.y) / r.height : 0f, s.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 v)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

		/// <summary>The ray through a screen point; the physics stand-in hits the object the host's finger is on there.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			// The ray always points along the camera's forward axis here; in Unity a perspective
			// camera's ray runs from the camera through the screen point, so its direction varies
			// across the screen.
			Ray r = new Ray(near, transform.forward);
			r.mScreenPoint = new Vector2(position.x, position.y);
			r.mFromScreen = true;
			return r;
		}
	}

	public class Light : Behaviour
	{
		[field: SerializeField] public Color color { get; set; } = Color.white;
		[field: SerializeField] public LightType type { get; set; } = LightType.Point;
		[field: SerializeField] public float intensity { get; set; } = 1f;
	}

	[Serializable]
	public sealed class AnimationState
	{
		[SerializeField] internal string mName;
		[SerializeField] internal AnimationClip mClip;
		[SerializeField] internal WrapMode mWrapMode;
		[SerializeField] internal float mSpeed = 1f;
		[SerializeField] internal float mWeight;
		internal bool mEnabled;
		internal float mTime;

		public string name { get { return mName; } set { mName = value; } }
		public AnimationClip clip { get { return mClip; } }
		public WrapMode wrapMode { get { return mWrapMode; } set { mWrapMode = value; } }
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public float speed { get { return mSpeed; } set { mSpeed = value; } }
		public float time { get { return mTime; } set { mTime = value; } }
		public float weight { get { return mWeight; } set { mWeight = value; } }
		public float length { get { return mClip != null ? mClip.length : 0f; } }
		public int layer { get; set; }
	}

	/// <summary>Legacy animation: clips by name; playing advances the state's time; a non-looping state stops at its
	/// clip's length (a blank clip is 0 long).</summary>
	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField] List<AnimationState> mStates = new List<AnimationState>();
		[field: SerializeField] public AnimationClip clip { get; set; }
		[field: SerializeField] public WrapMode wrapMode { get; set; }

		AnimationState Get(string name, bool make)
		{
			foreach (AnimationState s in mStates) if (s.mName == name) return s;
			if (!make || !(mGameObject != null && mGameObject.mPlaceholder)) return null;
			// A placeholder's clips are absent: a blank clip stands in for any asked name.
			AnimationClip c = new AnimationClip();
			c.mName = name;
			return AddState(c, name);
		}

		AnimationState AddState(AnimationClip c, string name)
		{
			AnimationState s = new AnimationState();
			s.mName = name;
			s.mClip = c;
			s.mWrapMode = wrapMode;
			mStates.Add(s);
			return s;
		}

		/// <summary>
		/// On a placeholder object an unknown name makes a new zero-length state here, where
		/// Unity's indexer gives null.
		/// </summary>
		public AnimationState this[string name] { get { return Get(name, true); } }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(mStates).GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = Get(newName, false);
			if (s != null) { s.mClip = clip; return; }
			AddState(clip, newName);
		}

		public bool Play(string animation)
		{
			AnimationState s = Get(animation, true);
			if (s == null) return false;
			foreach (AnimationState o in mStates) if (o != s) { o.mEnabled = false; o.mTime = 0f; }
			s.mEnabled = true;
			// The chosen state always restarts from time 0 here; Unity leaves a state that is
			// already playing where it is.
			s.mTime = 0f;
			s.mWeight = 1f;
			return true;
		}


		public void Stop() { foreach (AnimationState s in mStates) { s.mEnabled = false; s.mTime = 0f; } }

		public void Stop(string name) { AnimationState s = Get(name, false); if (s != null) { s.mEnabled = false; s.mTime = 0f; } }

		/// <summary>
		/// Does nothing here; Unity applies the current animation states to the object at once.
		/// </summary>
		public void Sample() { }

		public bool isPlaying { get { foreach (AnimationState s in mStates) if (s.mEnabled) return true; return false; } }

		internal void Advance(float dt)
		{
			foreach (AnimationState s in mStates)
			{
				if (!s.mEnabled) continue;
				s.mTime += dt * s.mSpeed;
				WrapMode w = s.mWrapMode != WrapMode.Default ? s.mWrapMode : (s.mClip != null ? s.mClip.wrapMode : WrapMode.Default);
				if ((w == WrapMode.Once || w == WrapMode.Default) && s.mTime >= s.length)
				{
					s.mEnabled = false;
					s.mTime = 0f;
				}
			}
		}
	}

	public class Animator : Behaviour
	{
		[field: SerializeField] public float speed { get; set; } = 1f;
	}

	/// <summary>Plays nothing; remembers what is set.</summary>
	public class AudioSource : Behaviour
	{
		[field: SerializeField] public AudioClip clip { get; set; }
		[field: SerializeField] public bool loop { get; set; }
		[field: SerializeField] public float pitch { get; set; } = 1f;
		[field: SerializeField] public float volume { get; set; } = 1f;

		public void Play() { }
		public void PlayDelayed(float delay) { }
		public void Stop() { }
	}

	public class AudioReverbFilter : Behaviour
	{
		[field: SerializeField] public AudioReverbPreset reverbPreset { get; set; }
	}

	public abstract class Renderer : Component
	{
		[SerializeField] bool mEnabled = true;
		[SerializeField] Material[] mMaterials;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }

		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { mMaterials = new Material[] { value }; }
		}

		public Material[] materials
		{
			// An empty renderer is given one new Material here, so material never gives null, as
			// it would in Unity.
			get { if (mMaterials == null || mMaterials.Length == 0) mMaterials = new Material[] { new Material() }; return mMaterials; }
			set { mMaterials = value; }
		}

	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		[SerializeField] internal Color mStartColor = Color.white;
		[SerializeField] internal Color mEndColor = Color.white;
		public void SetColors(Color start, Color end) { mStartColor = start; mEndColor = end; }
		/// <summary>
		/// The position is ignored here; Unity stores it as one of the line's points.
		/// </summary>
		public void SetPosition(int index, Vector3 position) { }
	}

	public abstract class Collider : Component
	{
		[SerializeField] bool mEnabled = true;
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
	}

	public class BoxCollider : Collider
	{
		[field: SerializeField] public Vector3 size { get; set; } = Vector3.one;
	}

	public class SphereCollider : Collider
	{
	}

	public class MeshFilter : Component
	{
		[SerializeField] Mesh mMesh;
		public Mesh mesh { get { if (mMesh == null) mMesh = new Mesh(); return mMesh; } set { mMesh = value; } }
	}

	/// <summary>Particles are not simulated: a playing system is alive for its duration.</summary>
	public class ParticleSystem : Component
	{
		[field: SerializeField] public float duration { get; set; }
		[field: SerializeField] public bool loop { get; set; }
		bool mPlaying;
		bool mPaused;
		float mStart;

		public bool isPlaying { get { return mPlaying && !mPaused && (loop || Time.time < mStart + duration); } }
		public void Play() { mPlaying = true; mPaused = false; mStart = Time.time; }
		public void Pause() { mPaused = true; }
		public void Stop() { mPlaying = false; }
		public bool IsAlive() { return IsAlive(true); }
		/// <summary>
		/// withChildren is ignored and a paused system counts as alive here; Unity's IsAlive checks
		/// for live particles, in child systems too when asked.
		/// </summary>
		public bool IsAlive(bool withChildren) { return mPaused || isPlaying; }
	}

	public class ParticleAnimator : Component
	{
	}
}
