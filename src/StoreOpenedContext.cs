// Why the store was opened.
public enum StoreOpenedContext
{
	NONE = 0,
	OUT_OF_CREDITS,
}
