// Stand-in for the unity-webview plug-in (WebViewObject, a native web view over the game). Nothing is drawn: the URL
// it loads is printed as "WEBVIEW <url>". Not the real plug-in.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	/// <summary>The callback would get messages from the page's script; this stand-in runs no page.</summary>
	public void Init(Action<string> cb = null)
	{
	}

	public void LoadURL(string url)
	{
		Console.WriteLine("WEBVIEW " + url);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void SetVisibility(bool v)
	{
	}
}
