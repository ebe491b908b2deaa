/// <summary>
/// Tags that D puts in front of a logged client error.
/// </summary>
public static class LogTags
{
	public const string DEFAULT = "default";
}
