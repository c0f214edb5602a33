/*
 * Holds one event's fields and writes them as a JSON object for logging.
 */
using System.Collections.Generic;

/// <summary>
/// One analytics event: its name, category, optional sub-category and its values.
/// </summary>
public class MetricEventData {

	public MetricEventData(string name, string category, Dictionary<string, string> data)
		: this(name, category, string.Empty, data) {
	}

	public MetricEventData(string name, string category, string sub_category, Dictionary<string, string> data) {
		Name = name;
		Category = category;
		SubCategory = sub_category;
		// A null data argument becomes an empty dictionary, so to_json writes {} rather than null.
		Data = data ?? new Dictionary<string, string>();
	}

	public string Name { get; private set; }

	public string Category { get; private set; }

	public string SubCategory { get; private set; }

	public Dictionary<string, string> Data { get; private set; }

	/// <summary>
	/// The encoder sorts the keys, so the text always reads category, data, name, sub_category.
	/// </summary>
	public string to_json() {
		return new Dictionary<string, object> {
			{ "name", Name },
			{ "category", Category },
			{ "sub_category", SubCategory },
			{ "data", Data },
		}.to_json();
	}
}
