using UnityEngine;

/// <summary>
/// The player's progress toward each achievement (its target is the count that earns it), saved.
/// </summary>
public class Achievements : MonoBehaviourSingleton<Achievements>
{
	public class Achievement
	{
		public Achievement(string id, int target)
		{
			Id = id;
			Target = target;
		}

		public string Id { get; private set; }

		public int Target { get; private set; }
	}

	public static readonly Achievement ACHIEVEMENT_COINS_COLLECTED_1000000 = new Achievement("CoinsCollected1000000", 1000000);

	private const string VALUE_SAVE_KEY = "Achievements.{0}.Value";

	private void Awake()
	{
		Instance = this;
	}

	public int get_achievement_value(string id)
	{
		return SaveSystemHelper.get_int(string.Format(VALUE_SAVE_KEY, id), 0);
	}

	/// <summary>
	/// Adds to an achievement's progress, for testing.
	/// </summary>
	public void debug_increment_achievement_value(string id, int amount)
	{
		SaveSystemHelper.set_int(string.Format(VALUE_SAVE_KEY, id), get_achievement_value(id) + amount);
	}
}
