using UnityEngine;

/// <summary>
/// Drops a gift coin (the machine's "Gift" coin) onto the board at one of its spawn places.
/// </summary>
public class CoinEffectGift : MonoBehaviourSingleton<CoinEffectGift>
{
	private const string GIFT_GROUP_ID = "Gift";

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		enabled = true;
	}

	public void apply()
	{
		if (!MachineProxy.HasCurrentMachine)
		{
			return;
		}
		Transform spawn = MachineProxy.CurrentMachine.get_random_transform();
		Coin.spawn(MachineProxy.CurrentMachine.get_coin_prefab_from_type(GIFT_GROUP_ID), spawn.position, spawn.rotation, Coin.CoinSpawnType.Normal);
	}
}
