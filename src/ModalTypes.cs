// Queue priorities of modal windows, passed where the popup manager takes an int priority.
public static class ModalTypes
{
	public const int SubscribedSales = 128;
}
