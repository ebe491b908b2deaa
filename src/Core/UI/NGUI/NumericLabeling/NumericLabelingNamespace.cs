// Holds the namespace of the game's numeric label helpers (and of Core above it), which the free spin screens still import; nothing in it is used now.
namespace Core.UI.NGUI.NumericLabeling
{
	internal static class NumericLabelingNamespace
	{
	}
}
