using System;
using UnityEngine;

/// <summary>
/// One payout of the jackpot slot machine, as its scene sets it: its A/B variables' prefix
/// (LeanplumID, such as "Jackpot.SlotMachine.Payouts.GoldBar"), from which it reads its weight
/// (".DefaultWeight") and the coins or Dozer Dollars it wins (".PrimaryCurrency",
/// ".PremiumCurrency"). An entry with no id is a losing spin, with the weight set here.
/// </summary>
[Serializable]
public class JackpotSlotMachinePayout : IWeightedObject
{
	[SerializeField]
	private string m_leanplum_id = string.Empty;
	[SerializeField]
	private float m_weight = 0f;

	public string LeanplumID
	{
		get { return m_leanplum_id; }
	}

	public float Weight
	{
		get { return string.IsNullOrEmpty(m_leanplum_id) ? m_weight : ABVariables.get_float(m_leanplum_id + ".DefaultWeight", m_weight); }
	}

	public int PrimaryCurrency
	{
		get { return string.IsNullOrEmpty(m_leanplum_id) ? 0 : ABVariables.get_int(m_leanplum_id + ".PrimaryCurrency", 0); }
	}

	public int PremiumCurrency
	{
		get { return string.IsNullOrEmpty(m_leanplum_id) ? 0 : ABVariables.get_int(m_leanplum_id + ".PremiumCurrency", 0); }
	}

	/// <summary>
	/// What the payout wins in all, its coins and Dozer Dollars together; 0 for a losing spin.
	/// </summary>
	public int WinValue
	{
		get { return PrimaryCurrency + PremiumCurrency; }
	}
}
