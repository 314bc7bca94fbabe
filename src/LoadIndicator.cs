/*
 * Shows and hides the device's native activity spinner; the Start, Awake and Update methods do
 * nothing.
 */
using UnityEngine;
using System.Collections;

public class LoadIndicator : MonoBehaviour
{
	void Start()
	{
	}
	
	void Awake()
	{
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Selects the small Android style before starting the spinner. The coroutine ends after one
	/// yield.
	/// </summary>
	IEnumerator LoadingIndicatorMain()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator();
		yield return new WaitForSeconds(0);
	}
	
	public void SetLoadingIndicator()
	{
		StartCoroutine(LoadingIndicatorMain());
	}
	public void StopLoadingIndicator()
	{
		Handheld.StopActivityIndicator();
	}
}
