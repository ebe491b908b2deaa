// Stand-in for the Facebook SDK's bundled MiniJSON copy: the same parser as MiniJSON.Json.
namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json) { return global::MiniJSON.Json.Deserialize(json); }
	}
}
