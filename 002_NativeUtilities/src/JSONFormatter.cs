/*
 * Reflows JSON one character at a time, tracking the nesting depth and whether it is inside a
 * string. Opening brackets and commas start a new indented line, closing brackets get their own
 * line, and whitespace outside strings is dropped. String contents are copied unchanged.
 */
using System.Text;

/// <summary>
/// Lays JSON text out one value a line, nested values indented, for reading in the debug widget.
/// </summary>
public static class JSONFormatter {

	public static string format(string json, string indent) {
		if (json == null) {
			return string.Empty;
		}
		StringBuilder builder = new StringBuilder();
		int depth = 0;
		bool in_string = false;
		for (int i = 0; i < json.Length; i++) {
			char c = json[i];
			if (in_string) {
				builder.Append(c);
				// An escaped character is copied with its backslash, so an escaped quote such as
				// \" does not end the string.
				if (c == '\\' && i + 1 < json.Length) {
					builder.Append(json[++i]);
				}
				else if (c == '"') {
					in_string = false;
				}
				continue;
			}
			switch (c) {
				case '"':
					in_string = true;
					builder.Append(c);
					break;
				case '{':
				case '[':
					builder.Append(c);
					new_line(builder, indent, ++depth);
					break;
				case '}':
				case ']':
					// The depth drops before the line break, so a closing bracket lines up with
					// the line that opened it.
					new_line(builder, indent, --depth);
					builder.Append(c);
					break;
				case ',':
					builder.Append(c);
					new_line(builder, indent, depth);
					break;
				case ':':
					builder.Append(": ");
					break;
				default:
					if (!char.IsWhiteSpace(c)) {
						builder.Append(c);
					}
					break;
			}
		}
		return builder.ToString();
	}

	private static void new_line(StringBuilder builder, string indent, int depth) {
		builder.Append('\n');
		for (int i = 0; i < depth; i++) {
			builder.Append(indent);
		}
	}
}
