/*
 * Per-tier state for KompuGacha: owned count, trade-in cost, affordability and reward amount live
 * in named values registered under KompuGacha.<tier> names, while pending count and save keys are
 * plain properties. Setting Count also recomputes TradeInAffordable, so anything bound to those
 * names sees both change together.
 */
using UnityEngine;

public class KompuGachaGobletInfo
{
	private const string DOT = ".";
	private const string KOMPU_GACHA = "KompuGacha";

	// Insert treasure before To get the actual key.value (bool)
	private const string COUNT_FORMAT			= "KompuGacha.{0}Count";
	private const string COST_FORMAT			= "KompuGacha.{0}Cost";
	private const string AFFORDABLE_FORMAT		= "KompuGacha.{0}Affordable";
	private const string REWARD_AMOUNT_FORMAT	= "KompuGacha.{0}RewardAmount";

	private NamedValueInt m_named_value_count;
	public int Count
	{
		get
		{
			return m_named_value_count.Value;
		}
		set
		{
			m_named_value_count.Value = value;
			// With cost 5, setting Count to 4 makes it false and 5 makes it true. Setting
			// TradeInCost alone does not refresh it; KompuGacha.init sets the cost before load
			// assigns Count.
			this.TradeInAffordable = (value >= this.TradeInCost);
		}
	}

	public PlayerResourceType TradeInResourceType
	{ set; get; }

	public int PendingRewardCount
	{ set; get; }

	public string SaveKeyCount
	{ set; get; }

	public string SaveKeyPendingRewardCount
	{ set; get; }

	private NamedValueInt m_named_value_trade_in_cost;
	public int TradeInCost
	{
		set
		{
			m_named_value_trade_in_cost.Value = value;
		}
		get
		{
			return m_named_value_trade_in_cost.Value;
		}
	}

	private NamedValueBool m_named_value_trade_in_affordable;
	//! True if the count is at least TradeInCost. Updated whenever Count is set.
	public bool TradeInAffordable
	{
		set
		{
			m_named_value_trade_in_affordable.Value = value;
		}
		get
		{
			return m_named_value_trade_in_affordable.Value;
		}
	}

	private NamedValueInt m_named_value_trade_in_reward_amount;
	public int TradeInRewardAmount
	{
		set
		{
			m_named_value_trade_in_reward_amount.Value = value;
		}
		get
		{
			return m_named_value_trade_in_reward_amount.Value;
		}
	}

	/// <summary>
	/// Registers all four named values at zero or false; cost and reward amount are filled in
	/// afterwards by KompuGacha.init.
	/// </summary>
	public KompuGachaGobletInfo(KompuGacha.Treasure goblet_type)
	{
		NamedValueRegistry root = NamedValueRegistry.Root;

		m_named_value_count = root.set_int(
			string.Format(COUNT_FORMAT, goblet_type.ToString()),
			0
		);
		m_named_value_trade_in_cost = root.set_int(
			string.Format(COST_FORMAT, goblet_type.ToString()),
			0
		);
		m_named_value_trade_in_affordable = root.set_bool(
			string.Format(AFFORDABLE_FORMAT, goblet_type.ToString()),
			false
		);
		m_named_value_trade_in_reward_amount = root.set_int(
			string.Format(REWARD_AMOUNT_FORMAT, goblet_type.ToString()),
			0
		);
	}
}
