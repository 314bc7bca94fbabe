/*
 * Creates WebViewObject instances on new GameObjects and destroys them. It also sets a web view's
 * margins from a point on an NGUI panel.
 */
using UnityEngine;

public class WebViewManager : MonoBehaviour
{
	static System.Action<string> eq;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	static public WebViewObject CreateWVO()
	{
		GameObject go = new GameObject();
		go.name = "WebView";
		WebViewObject wvo = go.AddComponent<WebViewObject>();
		// The callback only logs messages that come from the web view.
		wvo.Init((string msg) =>
		{
			Debug.Log(msg);
		});
		return wvo;
	}
	
	/// <summary>
	/// Destroys both the host object and the component, then nulls the caller's variable through
	/// the ref parameter.
	/// </summary>
	static public void Destroy(ref WebViewObject wvo)
	{
		Destroy(wvo.gameObject);
		Destroy(wvo);
		wvo = null;
	}

	public static void MarginsUpdate(GameObject obj, WebViewObject wvo, string lyr)
	{
		if( wvo == null )return;
		
		UIPanel pl = obj.GetComponent<UIPanel>();
		
		Camera cam = NGUITools.FindCameraForLayer( LayerMask.NameToLayer( lyr ) ).camera;
		
		// Maps panel-local point (-384, -192) to world space, then through the layer's camera to
		// screen pixels. Its x becomes the left and right margins and its y the top and bottom
		// margins, giving a symmetric inset.
		Vector3 inMin = pl.worldToLocal.inverse.MultiplyPoint3x4( new Vector2( -384, -192 ) );
		inMin = cam.WorldToScreenPoint( inMin );
		
		wvo.SetMargins((int) inMin.x, (int) inMin.y, (int) inMin.x, (int) inMin.y);
	}
}
