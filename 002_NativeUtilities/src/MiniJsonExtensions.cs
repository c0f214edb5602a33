using System.Collections;
using System.Collections.Generic;

/// <summary>
/// JSON to and from the game's lists and dictionaries, through JSONUtility.
/// </summary>
public static class MiniJsonExtensions {

	public static string to_json(this IList list) {
		return JSONUtility.encode_json(list);
	}

	public static string to_json(this IDictionary dictionary) {
		return JSONUtility.encode_json(dictionary);
	}

	public static List<object> list_from_json(this string json) {
		return JSONUtility.decode_json(json, true) as List<object>;
	}

	public static ArrayList array_list_from_json(this string json) {
		return JSONUtility.decode_json(json, false) as ArrayList;
	}

	public static Dictionary<string, object> dictionary_from_json(this string json) {
		return JSONUtility.decode_json(json, true) as Dictionary<string, object>;
	}

	public static Hashtable hash_table_from_json(this string json) {
		return JSONUtility.decode_json(json, false) as Hashtable;
	}

	/// <summary>
	/// True for the boxed number types (integers of every size, float, double, decimal); false for
	/// everything else, null, char, bool and pointers among them.
	/// </summary>
	public static bool is_numeric_type(this object value) {
		return value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
			|| value is long || value is ulong || value is float || value is double || value is decimal;
	}
}
