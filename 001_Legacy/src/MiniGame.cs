using System;
using UnityEngine;

/// <summary>
/// A mini game of a machine (the slot machine, the chance chip game). It is played with its
/// consumables (spins), which are saved; gaining them is announced. enable_game shows it,
/// hide_game puts it away.
/// </summary>
public class MiniGame : MonoBehaviour
{
	public static event Action<int> on_consumables_gained_event;
	/// <summary>The name of the game started with a consumable.</summary>
	public static event Action<string> on_game_started_event;

	[SerializeField]
	private string m_name = string.Empty;

	public string Name
	{
		get { return m_name; }
	}

	public int ConsumableCount
	{
		get { return SaveSystemHelper.get_int(get_save_key(), 0); }
		private set { SaveSystemHelper.set_int(get_save_key(), Mathf.Max(0, value)); }
	}

	public bool IsShowing { get; private set; }

	/// <summary>
	/// The rewards the game can pay, its MiniGameReward children.
	/// </summary>
	public MiniGameReward[] AvailableRewards
	{
		get { return GetComponentsInChildren<MiniGameReward>(true); }
	}

	public void add_consumables(int amount)
	{
		ConsumableCount += amount;
		if (amount > 0 && on_consumables_gained_event != null)
		{
			on_consumables_gained_event(amount);
		}
	}

	/// <summary>
	/// Uses one consumable; false when there is none.
	/// </summary>
	public bool use_consumable()
	{
		if (ConsumableCount <= 0)
		{
			return false;
		}
		ConsumableCount--;
		return true;
	}

	public virtual void enable_game()
	{
		IsShowing = true;
		gameObject.SetActive(true);
		on_game_started_event?.Invoke(m_name);
	}

	public virtual void hide_game()
	{
		IsShowing = false;
		gameObject.SetActive(false);
	}

	private string get_save_key()
	{
		return "MiniGame." + m_name + ".Consumables";
	}
}
