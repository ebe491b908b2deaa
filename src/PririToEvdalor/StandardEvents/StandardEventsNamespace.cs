// The game's PririToEvdalor.StandardEvents namespace: a script imports it but uses none of its types, so it holds only this marker.
namespace PririToEvdalor.StandardEvents
{
	internal static class StandardEventsNamespace
	{
	}
}
