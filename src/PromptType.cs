// Which buttons a message popup shows.
public enum PromptType
{
	NONE = 0,
	OK,
	CLOSE,
	OK_CLOSE,
	GenericStore,
}
