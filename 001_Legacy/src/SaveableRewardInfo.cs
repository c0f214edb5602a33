using UnityEngine;

/// <summary>
/// A drawn reward waiting to be shown or spawned: the item, how many, and its place in the display
/// order. It saves itself under its save key and index, and load_from_save_data brings it back
/// (the item found again through its system), so drawn rewards survive a restart.
/// </summary>
public class SaveableRewardInfo
{
	private const string SAVE_KEY_FORMAT = "{0}::Reward{1}";

	private readonly string m_save_key;

	public SaveableRewardInfo(ItemCollectable reward, int num_to_spawn, int display_order_priority, string save_key)
	{
		Reward = reward;
		NumToSpawn = num_to_spawn;
		DisplayOrderPriority = display_order_priority;
		m_save_key = save_key;
	}

	public ItemCollectable Reward { get; private set; }

	public int NumToSpawn { get; private set; }

	public int DisplayOrderPriority { get; private set; }

	public Rarity Rarity
	{
		get { return Reward.Rarity; }
	}

	/// <summary>
	/// A prize's display name; for another item, its item id.
	/// </summary>
	public string DisplayName
	{
		get
		{
			ItemTypePrize prize = Reward as ItemTypePrize;
			return prize != null && !string.IsNullOrEmpty(prize.DisplayName) ? prize.DisplayName : Reward.ItemId;
		}
	}

	public void save_reward_data(int index)
	{
		string key = string.Format(SAVE_KEY_FORMAT, m_save_key, index);
		SaveSystemHelper.set_string(key + ".SystemId", Reward.SystemId);
		SaveSystemHelper.set_string(key + ".GroupId", Reward.GroupId);
		SaveSystemHelper.set_string(key + ".ItemId", Reward.ItemId);
		SaveSystemHelper.set_int(key + ".NumToSpawn", NumToSpawn);
		SaveSystemHelper.set_int(key + ".DisplayOrderPriority", DisplayOrderPriority);
	}

	/// <summary>
	/// The reward saved at the index, or null when none is saved there or its item no longer
	/// exists.
	/// </summary>
	public static SaveableRewardInfo load_from_save_data(int index, string save_key)
	{
		string key = string.Format(SAVE_KEY_FORMAT, save_key, index);
		if (!SaveSystemHelper.has_key(key + ".SystemId"))
		{
			return null;
		}
		ItemCollectableID id = new ItemCollectableID(SaveSystemHelper.get_string(key + ".SystemId"), SaveSystemHelper.get_string(key + ".GroupId"), SaveSystemHelper.get_string(key + ".ItemId"));
		ItemCollectable reward = Singleton<ItemCollector>.Instance.create_item(id, true);
		if (reward == null)
		{
			XPUtility.save_compatibility_error("No reward item " + id);
			return null;
		}
		return new SaveableRewardInfo(reward, SaveSystemHelper.get_int(key + ".NumToSpawn", 1), SaveSystemHelper.get_int(key + ".DisplayOrderPriority", 0), save_key);
	}
}
