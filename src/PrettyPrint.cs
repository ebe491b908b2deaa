// Writes objects (dictionaries, lists, arrays, fields of plain classes, strings, numbers) as JSON
// text for logs and debug panels.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;

public static class PrettyPrint
{
	// multiline puts each entry on its own indented line; spaced puts a space after ':' and ','.
	public static string printJSON(object value, bool multiline, bool spaced)
	{
		StringBuilder sb = new StringBuilder();
		Write(sb, value, multiline, spaced, 0);
		return sb.ToString();
	}

	private static void Write(StringBuilder sb, object value, bool multiline, bool spaced, int depth)
	{
		// Past depth 16, a placeholder string is written instead of the value. This stops objects
		// that refer back to themselves from recursing forever.
		if (depth > 16)
		{
			sb.Append("\"...\"");
			return;
		}
		if (value == null)
		{
			sb.Append("null");
		}
		else if (value is string || value is char || value is Enum || value is DateTime)
		{
			// The backslash is escaped before the quote, so the backslashes added for quotes are
			// not doubled. No other characters are escaped.
			sb.Append('"').Append(Convert.ToString(value, CultureInfo.InvariantCulture).Replace("\\", "\\\\").Replace("\"", "\\\"")).Append('"');
		}
		else if (value is bool)
		{
			sb.Append((bool)value ? "true" : "false");
		}
		else if (value is IConvertible)
		{
			sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
		}
		else if (value is IDictionary)
		{
			IDictionary dict = (IDictionary)value;
			sb.Append('{');
			bool first = true;
			foreach (DictionaryEntry e in dict)
			{
				Separator(sb, ref first, multiline, spaced, depth + 1);
				sb.Append('"').Append(Convert.ToString(e.Key, CultureInfo.InvariantCulture)).Append("\":");
				if (spaced) sb.Append(' ');
				Write(sb, e.Value, multiline, spaced, depth + 1);
			}
			Close(sb, first, multiline, spaced, depth, '}');
		}
		else if (value is IEnumerable)
		{
			sb.Append('[');
			bool first = true;
			foreach (object item in (IEnumerable)value)
			{
				Separator(sb, ref first, multiline, spaced, depth + 1);
				Write(sb, item, multiline, spaced, depth + 1);
			}
			Close(sb, first, multiline, spaced, depth, ']');
		}
		else
		{
			// Any other object is written with its public instance fields only, so its properties
			// are left out.
			sb.Append('{');
			bool first = true;
			foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Separator(sb, ref first, multiline, spaced, depth + 1);
				sb.Append('"').Append(f.Name).Append("\":");
				if (spaced) sb.Append(' ');
				Write(sb, f.GetValue(value), multiline, spaced, depth + 1);
			}
			Close(sb, first, multiline, spaced, depth, '}');
		}
	}

	/// <summary>
	/// A comma goes before every entry except the first. In multiline mode the entry then starts a
	/// new line indented two spaces per level, so depth 2 gives four spaces.
	/// </summary>
	private static void Separator(StringBuilder sb, ref bool first, bool multiline, bool spaced, int depth)
	{
		if (!first)
		{
			sb.Append(',');
		}
		if (multiline)
		{
			sb.Append('\n').Append(' ', depth * 2);
		}
		else if (spaced)
		{
			sb.Append(' ');
		}
		first = false;
	}

	private static void Close(StringBuilder sb, bool empty, bool multiline, bool spaced, int depth, char bracket)
	{
		// An empty container closes right away as {} or []. A non-empty one puts its closing
		// bracket at the parent's indent.
		if (!empty)
		{
			if (multiline)
			{
				sb.Append('\n').Append(' ', depth * 2);
			}
			else if (spaced)
			{
				sb.Append(' ');
			}
		}
		sb.Append(bracket);
	}
}
