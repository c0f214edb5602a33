using System.Collections.Generic;

/// <summary>
/// The game's own metrics: where the player stands (level, XP, coins, premium currency, machine),
/// sent with each level up (whose level the metrics heartbeat also reports) and attached to ad
/// requests and feedback as "ProgressionSnapshot".
/// </summary>
public class CoinDozerMetricsHandler : Singleton<CoinDozerMetricsHandler>
{
	public void init()
	{
		Progression.on_level_change_event -= on_level_change_listener;
		Progression.on_level_change_event += on_level_change_listener;
	}

	/// <summary>
	/// The snapshot as JSON under the key "ProgressionSnapshot".
	/// </summary>
	public static Dictionary<string, string> build_progression_snapshot()
	{
		PlayerResourceManager resources = MonoBehaviourSingleton<PlayerResourceManager>.Instance;
		Dictionary<string, object> snapshot = new Dictionary<string, object>
		{
			{ "Level", MonoBehaviourSingleton<Progression>.Instance.CurrentLevel },
			{ "XP", MonoBehaviourSingleton<Progression>.Instance.CurrentXP },
			{ "Coins", resources.get_amount(PlayerResourceType.PrimaryCurrency) },
			{ "PremiumCurrency", resources.get_amount(PlayerResourceType.PremiumCurrency) },
			{ "Machine", MachineProxy.CurrentMachineIdentifier ?? string.Empty },
		};
		return new Dictionary<string, string> { { "ProgressionSnapshot", JSONUtility.encode_json(snapshot) } };
	}

	private void on_level_change_listener(int current_level, int previous_level)
	{
		Metrics.track_event(new MetricEventData("LevelUp", "Progression", build_progression_snapshot()));
		MetricsHeartbeat.Instance.set_progression_level(current_level);
	}
}
