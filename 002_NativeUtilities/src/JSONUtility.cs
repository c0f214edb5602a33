/*
 * Decoding parses the whole text with JsonDocument, then decode_element walks it recursively and
 * copies every value into new containers. Encoding threads one StringBuilder through encode_value,
 * which picks a form by the value's runtime type. encode_value hands dictionaries to
 * encode_dictionary and text to encode_string, and calls itself for nested values. The class keeps
 * no state between calls.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

/// <summary>
/// The game's JSON: the text is written here (", " between items, no space after ":", numbers in the
/// invariant culture, floats with 7 significant digits, object keys in ordinal order), and parsed by
/// System.Text.Json into lists and dictionaries of strings, bools, numbers and nulls.
/// </summary>
public static class JSONUtility {

	/// <summary>
	/// The value of the text: List&lt;object&gt; and Dictionary&lt;string, object&gt; for arrays and
	/// objects, or ArrayList and Hashtable when generic_containers is false. Null for text that is not JSON.
	/// </summary>
	public static object decode_json(string json, bool generic_containers = true) {
		// A null string would make JsonDocument.Parse throw ArgumentNullException, which the catch
		// below does not handle.
		if (string.IsNullOrEmpty(json)) {
			return null;
		}
		try {
			// Disposing the document is safe here because decode_element returns only new strings,
			// boxed values and new containers.
			using (JsonDocument document = JsonDocument.Parse(json)) {
				return decode_element(document.RootElement, generic_containers);
			}
		}
		catch (JsonException) {
			return null;
		}
	}

	private static object decode_element(JsonElement element, bool generic_containers) {
		switch (element.ValueKind) {
			case JsonValueKind.Object:
				// The indexer overwrites, so with a repeated key the last value wins:
				// {"a":1,"a":2} gives a = 2.
				IDictionary dictionary = generic_containers ? (IDictionary)new Dictionary<string, object>() : new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject()) {
					dictionary[property.Name] = decode_element(property.Value, generic_containers);
				}
				return dictionary;
			case JsonValueKind.Array:
				IList list = generic_containers ? (IList)new List<object>() : new ArrayList();
				foreach (JsonElement item in element.EnumerateArray()) {
					list.Add(decode_element(item, generic_containers));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			// Integers that fit in a long come back as a long, never an int: 5 gives 5L. Integers
			// above long.MaxValue, up to ulong.MaxValue, come back as a ulong. Anything else, such
			// as 1.5, is a double.
			case JsonValueKind.Number:
				long whole;
				ulong large;
				if (element.TryGetInt64(out whole)) {
					return whole;
				}
				if (element.TryGetUInt64(out large)) {
					return large;
				}
				return element.GetDouble();
			default:
				return null;
		}
	}

	public static string encode_json(object value) {
		StringBuilder builder = new StringBuilder();
		encode_value(value, builder);
		return builder.ToString();
	}

	/// <summary>
	/// The order of the checks matters. A string is IEnumerable and would otherwise be written as
	/// an array of characters. A dictionary is IEnumerable and would otherwise lose its keys.
	/// </summary>
	private static void encode_value(object value, StringBuilder builder) {
		if (value == null) {
			builder.Append("null");
		}
		else if (value is string || value is char) {
			encode_string(value.ToString(), builder);
		}
		else if (value is bool) {
			builder.Append((bool)value ? "true" : "false");
		}
		else if (value is float) {
			// 0.1f is written as "0.1", not with the float's full binary expansion.
			builder.Append(((float)value).ToString("G7", CultureInfo.InvariantCulture));
		}
		else if (value is double) {
			// "R" writes enough digits for the double to parse back to the same value.
			builder.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
		}
		else if (value is decimal) {
			builder.Append(((decimal)value).ToString(CultureInfo.InvariantCulture));
		}
		else if (value.is_numeric_type()) {
			builder.Append(System.Convert.ToString(value, CultureInfo.InvariantCulture));
		}
		else if (value is IDictionary) {
			encode_dictionary((IDictionary)value, builder);
		}
		else if (value is IEnumerable) {
			builder.Append('[');
			bool first = true;
			foreach (object item in (IEnumerable)value) {
				if (!first) {
					builder.Append(", ");
				}
				first = false;
				encode_value(item, builder);
			}
			builder.Append(']');
		}
		else {
			encode_string(value.ToString(), builder);
		}
	}

	private static void encode_dictionary(IDictionary dictionary, StringBuilder builder) {
		// Keys become invariant strings and are sorted ordinally, so the same content always gives
		// the same text. Ordinal order puts capitals first: "b", "B", "a" sort as "B", "a", "b".
		List<KeyValuePair<string, object>> entries = new List<KeyValuePair<string, object>>();
		foreach (DictionaryEntry entry in dictionary) {
			entries.Add(new KeyValuePair<string, object>(System.Convert.ToString(entry.Key, CultureInfo.InvariantCulture), entry.Value));
		}
		entries.Sort((a, b) => string.CompareOrdinal(a.Key, b.Key));
		builder.Append('{');
		for (int i = 0; i < entries.Count; i++) {
			if (i > 0) {
				builder.Append(", ");
			}
			encode_string(entries[i].Key, builder);
			builder.Append(':');
			encode_value(entries[i].Value, builder);
		}
		builder.Append('}');
	}

	private static void encode_string(string text, StringBuilder builder) {
		builder.Append('"');
		foreach (char c in text) {
			switch (c) {
				case '"': builder.Append("\\\""); break;
				case '\\': builder.Append("\\\\"); break;
				case '\b': builder.Append("\\b"); break;
				case '\f': builder.Append("\\f"); break;
				case '\n': builder.Append("\\n"); break;
				case '\r': builder.Append("\\r"); break;
				case '\t': builder.Append("\\t"); break;
				default:
					if (c < ' ') {
						builder.Append("\\u").Append(((int)c).ToString("x4"));
					}
					else {
						builder.Append(c);
					}
					break;
			}
		}
		builder.Append('"');
	}
}
