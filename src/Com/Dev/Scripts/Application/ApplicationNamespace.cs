// Holds the namespace of the game's application scripts, which the subscription handler imports; it holds none of their types.
namespace Com.Dev.Scripts.Application
{
	internal static class ApplicationNamespace
	{
	}
}
