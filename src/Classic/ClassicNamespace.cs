// Holds the namespace of the Classic game's subscription code, which the subscription scripts import; it holds none of their types.
namespace Classic
{
	internal static class ClassicNamespace
	{
	}
}
