/*
 * Moves a GameObject's local position from start to end in a coroutine. New reuses or adds the
 * component, and StartMove stops any running slide, so only one runs at a time.
 */
using System.Collections;
using UnityEngine;

public class Slide : MonoBehaviour
{
	public static Slide New(GameObject obj, Vector3 start, Vector3 end, float time)
	{
		var slide = obj.GetComponent<Slide>();
		if (slide == null)
		{
			slide = obj.AddComponent<Slide>();
		}
		slide.StartMove(start, end, time);
		return slide;
	}

	public void StartMove(Vector3 start, Vector3 end, float time)
	{
		StopAllCoroutines();
		StartCoroutine(StartSlideMove(start, end, time));
	}
	
	private IEnumerator StartSlideMove(Vector3 s, Vector3 e, float time)
	{
		// The step uses the first frame's deltaTime, so the slide lasts a fixed number of frames.
		// It snaps to e once less than one step remains.
		Vector3 v = (e - s) / time * Time.deltaTime;
        Vector3 r = e - s;
		Transform tran = gameObject.transform;
		tran.localPosition = s;

		while (true)
		{
			yield return null;

			r -= v;
			if (Vector3.Magnitude(r) < Vector3.Magnitude(v))
			{
				tran.localPosition = e;
				break;
			}
			else
			{
				tran.localPosition += v;
			}
		}
		yield return null;
	}
}
