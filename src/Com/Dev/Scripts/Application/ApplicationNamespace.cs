// Holds the namespace of the game's application scripts, which the subscription handler still imports; nothing in it is used now.
namespace Com.Dev.Scripts.Application
{
	internal static class ApplicationNamespace
	{
	}
}
