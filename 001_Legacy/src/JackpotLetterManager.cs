using UnityEngine;

/// <summary>
/// The letters of "JACKPOT" on the jackpot machine: after as many coins dropped as the next letter's
/// A/B cooldown, that letter falls onto the board (one at a time), and a letter won earns a slot
/// machine spin that shows it. Which letter is next and the drops left are saved.
/// </summary>
public class JackpotLetterManager : MonoBehaviourSingleton<JackpotLetterManager>
{
	public const string LETTER_GROUP_ID = "Letter";
	private const string NEXT_LETTER_SAVE_KEY = "JackpotLetterManager.NextLetter";
	private const string COOLDOWN_SAVE_KEY = "JackpotLetterManager.Cooldown";

	[SerializeField]
	private ItemCollectable[] m_letter_prefabs = new ItemCollectable[0];
	private static readonly ABVariableInt[] LETTER_SPAWN_COOLDOWNS =
	{
		ABVariables.JACKPOT_LETTER_J_SPAWN_COOLDOWN, ABVariables.JACKPOT_LETTER_A_SPAWN_COOLDOWN, ABVariables.JACKPOT_LETTER_C_SPAWN_COOLDOWN,
		ABVariables.JACKPOT_LETTER_K_SPAWN_COOLDOWN, ABVariables.JACKPOT_LETTER_P_SPAWN_COOLDOWN, ABVariables.JACKPOT_LETTER_O_SPAWN_COOLDOWN,
		ABVariables.JACKPOT_LETTER_T_SPAWN_COOLDOWN,
	};

	private int m_next_letter_index;

	/// <summary>The coin drops left before the next letter falls.</summary>
	public int Cooldown { get; private set; }

	public char NextLetter
	{
		get { return JackpotSlotMachine.LETTERS[m_next_letter_index]; }
	}

	public bool IsLetterInField
	{
		get { return MonoBehaviourSingleton<ItemStorage>.Instance.count_items(ItemInterface.SystemType.Coin.ToString(), LETTER_GROUP_ID) > 0; }
	}

	private void Awake()
	{
		Instance = this;
	}

	public void init()
	{
		m_next_letter_index = SaveSystemHelper.get_int(NEXT_LETTER_SAVE_KEY, 0) % JackpotSlotMachine.LETTERS.Length;
		Cooldown = SaveSystemHelper.get_int(COOLDOWN_SAVE_KEY, LETTER_SPAWN_COOLDOWNS[m_next_letter_index].Value);
		CoinDropSystem.coin_drop_event -= on_coin_drop_listener;
		CoinDropSystem.coin_drop_event += on_coin_drop_listener;
		CoinManager.on_coin_collected_event -= on_coin_collected_listener;
		CoinManager.on_coin_collected_event += on_coin_collected_listener;
	}

	/// <summary>
	/// The next letter falls at the position given (for testing), whatever the drops left.
	/// </summary>
	public void spawn_next_letter_debug(Vector3 position)
	{
		spawn_next_letter(position);
	}

	private void on_coin_drop_listener(Coin coin)
	{
		if (IsLetterInField || !MachineProxy.HasCurrentMachine)
		{
			return;
		}
		Cooldown--;
		if (Cooldown <= 0)
		{
			Transform spawn = MachineProxy.CurrentMachine.get_random_transform();
			spawn_next_letter(spawn != null ? spawn.position : MachineProxy.CurrentMachine.transform.position);
		}
		SaveSystemHelper.set_int(COOLDOWN_SAVE_KEY, Cooldown);
	}

	private void spawn_next_letter(Vector3 position)
	{
		if (!m_letter_prefabs.is_index_valid(m_next_letter_index) || m_letter_prefabs[m_next_letter_index] == null)
		{
			return;
		}
		Coin.spawn(m_letter_prefabs[m_next_letter_index].gameObject, position, Quaternion.identity, Coin.CoinSpawnType.Normal);
		reset_cooldown();
	}

	/// <summary>
	/// The drops left start again at the next letter's cooldown.
	/// </summary>
	private void reset_cooldown()
	{
		Cooldown = LETTER_SPAWN_COOLDOWNS[m_next_letter_index].Value;
		SaveSystemHelper.set_int(COOLDOWN_SAVE_KEY, Cooldown);
	}

	private void on_coin_collected_listener(Coin coin, int value, bool rescued_from_gutter)
	{
		if (coin == null || coin.GroupId != LETTER_GROUP_ID)
		{
			return;
		}
		MonoBehaviourSingleton<JackpotSlotMachine>.Instance.enqueue_letter_spin_result(JackpotSlotMachine.LETTERS.IndexOf(coin.ItemId));
		MonoBehaviourSingleton<JackpotSlotMachine>.Instance.add_spins(1);
		m_next_letter_index = (m_next_letter_index + 1) % JackpotSlotMachine.LETTERS.Length;
		SaveSystemHelper.set_int(NEXT_LETTER_SAVE_KEY, m_next_letter_index);
		reset_cooldown();
	}
}
