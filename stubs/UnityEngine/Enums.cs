// Stand-in for the Unity engine (UnityEngine): the enums the scripts name. Not the real engine.
namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

	public enum KeyCode { Escape = 27 }

	public enum AndroidActivityIndicatorStyle { Small = 2 }

	public enum AudioReverbPreset { Drugged = 23 }

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3 }

	public enum LightType { Directional = 1, Point = 2 }

	public enum MeshTopology { Lines = 3 }

	public enum RenderTextureFormat { ARGB32 = 0 }

	public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1 }

	public enum WrapMode { Default = 0, Once = 1, ClampForever = 8 }

}
