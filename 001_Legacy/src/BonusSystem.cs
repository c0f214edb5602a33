using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's permanent bonuses (coin regen limit and rates, wall time, special coin chances, XP,
/// key chances...). Each has a level, saved, and a value for each level (the last one holds past
/// the end); a regen rate bonus is the seconds taken off the base rate. A chance bonus rolls with
/// get_random_chance. A prize line's bonus (the bonus named by its bonus identifier) is at the
/// line's tier.
/// </summary>
public class BonusSystem : MonoBehaviourSingleton<BonusSystem>
{
	/// <summary>
	/// What every bonus has: its name and level.
	/// </summary>
	public interface IBonus
	{
		string Name { get; }
		int Level { get; }
		void load();
		void set_level(int level);
	}

	public class ChipStackSizeData : Bonus<int>
	{
		public ChipStackSizeData(string name, params int[] values) : base(name, values)
		{
		}
	}

	public const string SAVE_KEY_PREFIX = "BonusSystem.";

	private readonly Dictionary<string, IBonus> m_bonuses = new Dictionary<string, IBonus>();

	public Bonus<int> CoinRegenLimit { get; private set; }
	public Bonus<int> CoinRegenLimitOne { get; private set; }
	public Bonus<int> CoinRegenRateOnlineSeconds { get; private set; }
	public Bonus<int> CoinRegenRateOfflineSeconds { get; private set; }
	public Bonus<int> CoinRegenRateOne { get; private set; }
	public Bonus<float> BarrierDuration { get; private set; }
	public Bonus<int> SpecialCoinReward { get; private set; }
	public Bonus<int> SpecialDropFrequencyModifier { get; private set; }
	public Bonus<int> PremiumCoinSpawnModifier { get; private set; }
	public Bonus<float> SaveFromGutter { get; private set; }
	public Bonus<float> SavePrizeFromGutter { get; private set; }
	public Bonus<int> CoinShower { get; private set; }
	public Bonus<int> GiantCoinReward { get; private set; }
	public Bonus<float> GiantCoinRewardPrizeSpawnDistanceMultiplier { get; private set; }
	public Bonus<int> ExtraCoinsAfterGiantBonus { get; private set; }
	public Bonus<float> ChanceToChangeBasicToSilverOnLanding { get; private set; }
	public Bonus<float> ChanceToChangeBasicToChipStackOnLanding { get; private set; }
	public Bonus<int> SilverBurst { get; private set; }
	public Bonus<int> XpBonus { get; private set; }
	public Bonus<int> XpBonusOne { get; private set; }
	public Bonus<float> RareKeySpawnChance { get; private set; }
	public Bonus<float> SuperRareKeySpawnChance { get; private set; }
	public ChipStackSizeData ChipStackSize { get; private set; }

	/// <summary>
	/// The bonuses raised above their first level.
	/// </summary>
	public int NumBonusesUnlocked
	{
		get
		{
			int count = 0;
			foreach (IBonus bonus in m_bonuses.Values)
			{
				if (bonus.Level > 0)
				{
					count++;
				}
			}
			return count;
		}
	}

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Makes the bonuses with their values and loads their levels. Machines read the bonuses from
	/// their own init, so this comes first.
	/// </summary>
	public void init()
	{
		m_bonuses.Clear();
		CoinRegenLimit = add(new Bonus<int>("CoinRegenLimit", ABVariables.BONUS_COIN_REGEN_LIMIT_ONE.Value));
		CoinRegenLimitOne = add(new Bonus<int>("CoinRegenLimitOne", 0, 1, 2, 3));
		CoinRegenRateOnlineSeconds = add(new Bonus<int>("CoinRegenRateOnlineSeconds", 0, 2, 4, 6));
		CoinRegenRateOfflineSeconds = add(new Bonus<int>("CoinRegenRateOfflineSeconds", 0, 30, 60, 90));
		CoinRegenRateOne = add(new Bonus<int>("CoinRegenRateOne", 0, 1, 2, 3));
		BarrierDuration = add(new Bonus<float>("BarrierDuration", 30f, 40f, 50f, 60f));
		SpecialCoinReward = add(new Bonus<int>("SpecialCoinReward", 0, 1, 2, 3));
		SpecialDropFrequencyModifier = add(new Bonus<int>("SpecialDropFrequencyModifier", 0, 1, 2, 3));
		PremiumCoinSpawnModifier = add(new Bonus<int>("PremiumCoinSpawnModifier", 0, 1, 2, 3));
		SaveFromGutter = add(new Bonus<float>("SaveFromGutter", 0f, 0.05f, 0.1f, 0.15f));
		SavePrizeFromGutter = add(new Bonus<float>("SavePrizeFromGutter", 0f, 0.05f, 0.1f, 0.15f));
		CoinShower = add(new Bonus<int>("CoinShower", 0, 1, 2, 3));
		GiantCoinReward = add(new Bonus<int>("GiantCoinReward", 0, 1, 2, 3));
		GiantCoinRewardPrizeSpawnDistanceMultiplier = add(new Bonus<float>("GiantCoinRewardPrizeSpawnDistanceMultiplier", 1f, 1.25f, 1.5f));
		ExtraCoinsAfterGiantBonus = add(new Bonus<int>("ExtraCoinsAfterGiantBonus", 0, 5, 10, 15));
		ChanceToChangeBasicToSilverOnLanding = add(new Bonus<float>("ChanceToChangeBasicToSilverOnLanding", 0.02f, 0.03f, 0.04f, 0.05f));
		ChanceToChangeBasicToChipStackOnLanding = add(new Bonus<float>("ChanceToChangeBasicToChipStackOnLanding", 0.02f, 0.03f, 0.04f, 0.05f));
		SilverBurst = add(new Bonus<int>("SilverBurst", 5, 7, 9, 11));
		XpBonus = add(new Bonus<int>("XpBonus", 0, 1, 2, 3));
		XpBonusOne = add(new Bonus<int>("XpBonusOne", 0, 1, 2, 3));
		RareKeySpawnChance = add(new Bonus<float>("RareKeySpawnChance", 0f, 1f, 2f, 3f));
		SuperRareKeySpawnChance = add(new Bonus<float>("SuperRareKeySpawnChance", 0f, 0.5f, 1f, 1.5f));
		ChipStackSize = add(new ChipStackSizeData("ChipStackSize", 1, 2, 3));
		Collection.on_apply_collection_bonus_event -= on_apply_collection_bonus_listener;
		Collection.on_apply_collection_bonus_event += on_apply_collection_bonus_listener;
	}

	/// <summary>
	/// A prize line's bonus is at the line's tier.
	/// </summary>
	private void on_apply_collection_bonus_listener(string bonus_identifier, int tier)
	{
		IBonus bonus = get_bonus(bonus_identifier);
		if (bonus != null)
		{
			bonus.set_level(tier);
		}
	}

	/// <summary>
	/// The bonus of that name, or null.
	/// </summary>
	public IBonus get_bonus(string name)
	{
		IBonus bonus;
		return name != null && m_bonuses.TryGetValue(name, out bonus) ? bonus : null;
	}

	/// <summary>
	/// The level of the bonus, or 0 for a name that is not a bonus.
	/// </summary>
	public int get_bonus_level(string name)
	{
		IBonus bonus = get_bonus(name);
		return bonus != null ? bonus.Level : 0;
	}

	private T add<T>(T bonus) where T : IBonus
	{
		bonus.load();
		m_bonuses[bonus.Name] = bonus;
		return bonus;
	}
}
