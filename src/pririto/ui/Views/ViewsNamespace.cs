// Holds nothing the game calls: the game imports namespace pririto.ui.Views without using a type from it.
namespace pririto.ui.Views
{
	internal static class ViewsNamespace
	{
	}
}
