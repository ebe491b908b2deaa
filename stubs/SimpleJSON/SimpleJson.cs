// Stand-in for SimpleJson: the game only imports the SimpleJson namespace, so it holds no public types.
namespace SimpleJson
{
	internal static class SimpleJsonNamespace { }
}
