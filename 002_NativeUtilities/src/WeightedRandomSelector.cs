using System.Collections.Generic;

/// <summary>
/// Chooses among named items by weight, with rubber-banding: a chosen item's weight is cut by the
/// reduction factor, and every other enabled item's weight grows by a percentage of itself plus a
/// constant, up to its maximum. The weights can be saved and loaded under a key.
/// </summary>
public class WeightedRandomSelector {

	public class Item {
		public float Weight;
		public float MaxWeight;
		public bool Enabled;
		public float BonusMultiplier = 1f;

		public float AdjustedWeight {
			get { return Enabled ? Weight * BonusMultiplier : 0f; }
		}
	}

	private readonly float m_weight_reduction;
	private readonly float m_increase_percent;
	private readonly float m_increase_constant;
	private readonly Dictionary<string, Item> m_items = new Dictionary<string, Item>();

	public WeightedRandomSelector(float weight_reduction, float increase_percent, float increase_constant) {
		m_weight_reduction = weight_reduction;
		m_increase_percent = increase_percent;
		m_increase_constant = increase_constant;
	}

	public Dictionary<string, Item> WeightTable {
		get { return m_items; }
	}

	public void add_item(string id, float initial_weight, float max_weight, bool enabled, float bonus_multiplier = 1f) {
		m_items[id] = new Item { Weight = initial_weight, MaxWeight = max_weight, Enabled = enabled, BonusMultiplier = bonus_multiplier };
	}

	public void enable_item(string id, bool enabled) {
		Item item;
		if (m_items.TryGetValue(id, out item)) {
			item.Enabled = enabled;
		}
	}

	public void set_bonus_multiplier(string id, float multiplier) {
		Item item;
		if (m_items.TryGetValue(id, out item)) {
			item.BonusMultiplier = multiplier;
		}
	}

	/// <summary>
	/// Draws by adjusted weight; null when no item can be drawn.
	/// </summary>
	public string choose_item(bool update_weights) {
		float total = 0f;
		foreach (Item item in m_items.Values) {
			total += UnityEngine.Mathf.Max(0f, item.AdjustedWeight);
		}
		if (total <= 0f) {
			return null;
		}
		float roll = UnityEngine.Random.value * total;
		string chosen = null;
		foreach (KeyValuePair<string, Item> pair in m_items) {
			float weight = UnityEngine.Mathf.Max(0f, pair.Value.AdjustedWeight);
			if (weight <= 0f) {
				continue;
			}
			chosen = pair.Key;
			if (roll < weight) {
				break;
			}
			roll -= weight;
		}
		if (update_weights) {
			update_weights_after_choice(chosen);
		}
		return chosen;
	}

	/// <summary>
	/// The weights change as if the item had been chosen.
	/// </summary>
	public void update_weights(string chosen) {
		update_weights_after_choice(chosen);
	}

	private void update_weights_after_choice(string chosen) {
		foreach (KeyValuePair<string, Item> pair in m_items) {
			Item item = pair.Value;
			if (pair.Key == chosen) {
				item.Weight *= m_weight_reduction;
			}
			else if (item.Enabled) {
				item.Weight = UnityEngine.Mathf.Min(item.MaxWeight, item.Weight + item.Weight * m_increase_percent + m_increase_constant);
			}
		}
	}

	public void save_state(string key) {
		foreach (KeyValuePair<string, Item> pair in m_items) {
			SaveSystemHelper.set_float(key + "." + pair.Key, pair.Value.Weight);
		}
	}

	public void load_state(string key) {
		foreach (KeyValuePair<string, Item> pair in m_items) {
			pair.Value.Weight = SaveSystemHelper.get_float(key + "." + pair.Key, pair.Value.Weight);
		}
	}
}
