using UnityEngine;

/// <summary>
/// Turns the coins of one group into coins of another, picking the coin of that group at random
/// when the machine has several (such as ending seasonal coins turning into silver ones).
/// </summary>
public class CoinBurstEffectRandom : ICoinBurstEffect
{
	private readonly string m_from_group;
	private readonly string m_to_group;

	public CoinBurstEffectRandom(string from_group, string to_group)
	{
		m_from_group = from_group;
		m_to_group = to_group;
	}

	public GameObject get_replacement_prefab(Coin coin)
	{
		if (coin == null || coin.GroupId != m_from_group || !MachineProxy.HasCurrentMachine)
		{
			return null;
		}
		return MachineProxy.CurrentMachine.get_coin_prefab_from_type(m_to_group);
	}
}
