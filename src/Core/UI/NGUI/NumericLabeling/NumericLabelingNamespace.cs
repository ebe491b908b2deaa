// Holds the namespace of the game's numeric label helpers (and of Core above it), which the free spin screens import; it holds none of their types.
namespace Core.UI.NGUI.NumericLabeling
{
	internal static class NumericLabelingNamespace
	{
	}
}
