using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The jackpot machine's slot machine: the spins the player holds (saved), which the machine's
/// letters and dice award; a change in them is announced with the change. A spin shows the next
/// letter won, if one is queued (the plaque lights it, and the last of "JACKPOT" plays the jackpot),
/// else draws a payout by weight and pays it. The draw is calibrated toward the desired win rate and
/// the A/B desired average win: the winning payouts' weights are scaled by desired / actual win
/// percentage, and a win by desired / actual average win (each kept within 0.5 to 2). The scales are
/// worked out again every A/B recalibration frequency of spins.
/// </summary>
public class JackpotSlotMachine : MonoBehaviourSingleton<JackpotSlotMachine>
{
	private const string SPINS_SAVE_KEY = "JackpotSlotMachine.Spins";
	private const string SPIN_COUNT_SAVE_KEY = "JackpotSlotMachine.SpinCount";
	private const string WINNING_SPIN_COUNT_SAVE_KEY = "JackpotSlotMachine.WinningSpinCount";
	private const string TOTAL_WIN_VALUE_SAVE_KEY = "JackpotSlotMachine.TotalWinValue";
	private const string LETTERS_WON_SAVE_KEY = "JackpotSlotMachine.LettersWon";
	public const string LETTERS = "JACKPOT";
	private const float MIN_CALIBRATION = 0.5f;
	private const float MAX_CALIBRATION = 2.0f;

	[SerializeField]
	private JackpotSlotMachinePayout[] m_payouts = new JackpotSlotMachinePayout[0];
	[SerializeField]
	private float m_desired_win_percentage = 30f;

	private readonly Queue<int> m_letter_spin_results = new Queue<int>();

	public JackpotSlotMachinePayout[] Payouts
	{
		get { return m_payouts; }
	}

	public int SpinCount { get; private set; }

	public int WinningSpinCount { get; private set; }

	public int TotalWinValue { get; private set; }

	public float WinPercentage
	{
		get { return SpinCount > 0 ? 100f * WinningSpinCount / SpinCount : 0f; }
	}

	public float WinValueAverage
	{
		get { return WinningSpinCount > 0 ? (float)TotalWinValue / WinningSpinCount : 0f; }
	}

	public float DesiredWinPercentage
	{
		get { return m_desired_win_percentage; }
	}

	public float DesiredWinValueAverage
	{
		get { return ABVariables.SLOT_MACHINE_DESIRED_WIN_VALUE_PERCENTAGE.Value; }
	}

	/// <summary>The scale on the winning payouts' weights since the last recalibration.</summary>
	public float LastWinPercentageCalibration { get; private set; } = 1f;

	/// <summary>The scale on a win since the last recalibration.</summary>
	public float LastWinValueModifier { get; private set; } = 1f;

	/// <summary>The change in spins.</summary>
	public static event Action<int> on_jackpot_slot_machine_spins_changed_event;

	public int Spins
	{
		get { return SaveSystemHelper.get_int(SPINS_SAVE_KEY, 0); }
	}

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		SpinCount = SaveSystemHelper.get_int(SPIN_COUNT_SAVE_KEY, 0);
		WinningSpinCount = SaveSystemHelper.get_int(WINNING_SPIN_COUNT_SAVE_KEY, 0);
		TotalWinValue = SaveSystemHelper.get_int(TOTAL_WIN_VALUE_SAVE_KEY, 0);
		m_letter_spin_results.Clear();
		recalibrate();
	}

	private void recalibrate()
	{
		LastWinPercentageCalibration = WinPercentage > 0f ? Mathf.Clamp(DesiredWinPercentage / WinPercentage, MIN_CALIBRATION, MAX_CALIBRATION) : 1f;
		LastWinValueModifier = WinValueAverage > 0f ? Mathf.Clamp(DesiredWinValueAverage / WinValueAverage, MIN_CALIBRATION, MAX_CALIBRATION) : 1f;
	}

	public bool is_any_letter_spin_result_queued()
	{
		return m_letter_spin_results.Count > 0;
	}

	/// <summary>
	/// A letter won on the board shows on a coming spin.
	/// </summary>
	public void enqueue_letter_spin_result(int letter_index)
	{
		m_letter_spin_results.Enqueue(letter_index);
	}

	/// <summary>
	/// Uses a spin and plays it; false without a spin.
	/// </summary>
	public bool spin()
	{
		if (Spins <= 0)
		{
			return false;
		}
		add_spins(-1);
		if (m_letter_spin_results.Count > 0)
		{
			win_letter(m_letter_spin_results.Dequeue());
			return true;
		}
		JackpotSlotMachinePayout payout = draw_payout();
		SpinCount++;
		if (payout != null && payout.WinValue > 0)
		{
			int primary = Mathf.RoundToInt(payout.PrimaryCurrency * LastWinValueModifier);
			int premium = Mathf.RoundToInt(payout.PremiumCurrency * LastWinValueModifier);
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PrimaryCurrency, primary, PlayerResourceChangeType.Reward, payout.LeanplumID);
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PremiumCurrency, premium, PlayerResourceChangeType.Reward, payout.LeanplumID);
			WinningSpinCount++;
			TotalWinValue += primary + premium;
		}
		SaveSystemHelper.set_int(SPIN_COUNT_SAVE_KEY, SpinCount);
		SaveSystemHelper.set_int(WINNING_SPIN_COUNT_SAVE_KEY, WinningSpinCount);
		SaveSystemHelper.set_int(TOTAL_WIN_VALUE_SAVE_KEY, TotalWinValue);
		if (SpinCount % ABVariables.SLOT_MACHINE_RECALIBRATION_FREQUENCY.Value == 0)
		{
			recalibrate();
		}
		return true;
	}

	private JackpotSlotMachinePayout draw_payout()
	{
		float total = 0f;
		foreach (JackpotSlotMachinePayout payout in m_payouts)
		{
			total += calibrated_weight(payout);
		}
		float roll = UnityEngine.Random.value * total;
		foreach (JackpotSlotMachinePayout payout in m_payouts)
		{
			roll -= calibrated_weight(payout);
			if (roll < 0f)
			{
				return payout;
			}
		}
		return null;
	}

	private float calibrated_weight(JackpotSlotMachinePayout payout)
	{
		return Mathf.Max(0f, payout.Weight) * (payout.WinValue > 0 ? LastWinPercentageCalibration : 1f);
	}

	/// <summary>
	/// The plaque lights the letter; with the last letter of the word the jackpot plays and the
	/// letters start again.
	/// </summary>
	private void win_letter(int letter_index)
	{
		MonoBehaviourSingleton<JackpotPlaque>.Instance.show(letter_index);
		int letters_won = SaveSystemHelper.get_int(LETTERS_WON_SAVE_KEY, 0) + 1;
		if (letters_won >= LETTERS.Length)
		{
			letters_won = 0;
			MonoBehaviourSingleton<JackpotEffect>.Instance.activate(true);
		}
		SaveSystemHelper.set_int(LETTERS_WON_SAVE_KEY, letters_won);
	}

	/// <summary>
	/// Adds spins (a negative change uses them); the spins never go below zero.
	/// </summary>
	public void add_spins(int delta)
	{
		int spins = Mathf.Max(0, Spins + delta);
		int change = spins - Spins;
		SaveSystemHelper.set_int(SPINS_SAVE_KEY, spins);
		if (change != 0)
		{
			on_jackpot_slot_machine_spins_changed_event?.Invoke(change);
		}
	}
}
