using UnityEngine;

/// <summary>
/// The jackpot machine's dice: a die falls onto the board (spawn_die), and a die won pays the A/B
/// coin reward (ABVariables.JACKPOT_DIE_REWARD_PRIMARY_CURRENCY), shown as jackpot dice income.
/// </summary>
public class DiceManager : MonoBehaviourSingleton<DiceManager>
{
	public const string DIE_GROUP_ID = "Die";

	[SerializeField]
	private Coin m_die_prefab = null;

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		CoinManager.on_coin_collected_event -= on_coin_collected_listener;
		CoinManager.on_coin_collected_event += on_coin_collected_listener;
	}

	/// <summary>
	/// A die falls from one of the machine's spawn places; its transform, or null without a die.
	/// </summary>
	public Transform spawn_die()
	{
		Transform spawn = MachineProxy.HasCurrentMachine ? MachineProxy.CurrentMachine.get_random_transform() : null;
		Coin die = m_die_prefab == null ? null : Coin.spawn(m_die_prefab.gameObject, spawn != null ? spawn.position : Vector3.zero, Quaternion.identity, Coin.CoinSpawnType.Normal);
		return die != null ? die.transform : null;
	}

	private void on_coin_collected_listener(Coin coin, int value, bool rescued_from_gutter)
	{
		if (coin == null || coin.GroupId != DIE_GROUP_ID)
		{
			return;
		}
		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PrimaryCurrency, ABVariables.JACKPOT_DIE_REWARD_PRIMARY_CURRENCY.Value, PlayerResourceChangeType.JackpotDice, DIE_GROUP_ID);
	}
}
