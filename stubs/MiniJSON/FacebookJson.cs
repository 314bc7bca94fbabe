// Stand-in for the copy of MiniJSON the Facebook SDK for Unity carries (Facebook.MiniJSON): the
// same parser as the MiniJSON stand-in. Not the SDK's own.
namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			return global::MiniJSON.Json.Deserialize(json);
		}
	}
}
