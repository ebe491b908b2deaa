using System.Text;
using UnityEngine;

/// <summary>
/// The game's logging front: client errors go to standard error through UnityEngine.Debug, tagged,
/// with the context object's name when one is given.
/// </summary>
public static class D
{
	/// <summary>
	/// Logs a client error with an optional tag (LogTags.DEFAULT when none) and context object.
	/// </summary>
	public static void LogClientError(string message, string tag = LogTags.DEFAULT, Object context = null)
	{
		Debug.LogError(Format(null, tag, context, message));
	}

	/// <summary>
	/// Logs a client error given as a code (e.g. "NA"), a tag, a context and message parts that are
	/// joined without separators.
	/// </summary>
	public static void LogClientError(string code, string tag, Object context, params object[] parts)
	{
		StringBuilder sb = new StringBuilder();
		if (parts != null)
		{
			foreach (object part in parts)
			{
				sb.Append(part);
			}
		}
		Debug.LogError(Format(code, tag, context, sb.ToString()));
	}

	static string Format(string code, string tag, Object context, string message)
	{
		StringBuilder sb = new StringBuilder("[").Append(string.IsNullOrEmpty(tag) ? LogTags.DEFAULT : tag);
		if (!string.IsNullOrEmpty(code))
		{
			sb.Append(':').Append(code);
		}
		sb.Append("] ").Append(message);
		if (context != null)
		{
			sb.Append(" (").Append(context.name).Append(')');
		}
		return sb.ToString();
	}
}
