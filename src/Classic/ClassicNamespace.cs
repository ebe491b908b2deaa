// Holds the namespace of the Classic game's subscription code, which the subscription scripts still import; nothing in it is used now.
namespace Classic
{
	internal static class ClassicNamespace
	{
	}
}
