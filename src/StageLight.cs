using UnityEngine;

/// <summary>
/// Holds light, ambient and shadow settings; this class never reads them itself.
/// </summary>
public class StageLight : MonoBehaviour
{
	public Color LightColor;
	public Color AmbColor;
	public float Intensity;
	public Color ShadowColor;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
