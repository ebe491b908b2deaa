// Stand-in for the Facebook SDK's bundled MiniJSON copy: the same parser and writer as MiniJSON.Json.
namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json) { return global::MiniJSON.Json.Deserialize(json); }
		public static string Serialize(object obj) { return global::MiniJSON.Json.Serialize(obj); }
	}
}
