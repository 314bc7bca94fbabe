// Stand-in for the Facebook SDK for Unity 6.x: FBResult, the reply a callback gets. Not the real SDK.
public class FBResult
{
	private readonly string mText;
	private readonly string mError;

	public FBResult(string text, string error = null)
	{
		mText = text;
		mError = error;
	}

	/// <summary>The reply body (JSON), empty when Error is set.</summary>
	public string Text { get { return mText; } }

	/// <summary>Null on success.</summary>
	public string Error { get { return mError; } }
}
