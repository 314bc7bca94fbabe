// Stand-in for the Facebook SDK for Unity 6.x (namespace Facebook): the delegate types and HttpMethod the game uses.
// Not the real SDK.
namespace Facebook
{
	public enum HttpMethod
	{
		GET = 0,
		POST = 1,
		DELETE = 2,
	}

	public delegate void FacebookDelegate(FBResult result);

	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);
}
