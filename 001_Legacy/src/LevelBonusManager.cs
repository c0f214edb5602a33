using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using UnityEngine;

public class LevelBonusManager : MonoBehaviourSingleton<LevelBonusManager>
{
	public const string REGEN_LIMIT_BONUS_SAVE_KEY = "LevelBonusManager.RegenLimitBonus";

	public static event Action<int, int> on_regen_limit_bonus_increase_event;

	public int RegenLimitBonus
	{
		get; private set;
	}

	public LevelBonus CurrentPendingBonus
	{
		get; private set;
	}

	private int m_level_bonus_counter = 0;
	private NamedValueString m_level_bonus_sprite_name = null;
	
	private Queue<LevelBonus> m_pending_level_bonuses = new Queue<LevelBonus>();

	void Awake()
	{
		Instance = this;
		
		m_level_bonus_sprite_name = NamedValueRegistry.Root.set_string("LevelBonusManager.LevelBonusSpriteName", string.Empty);
	}

	public void init()
	{
		StopwatchHelper.Start();
		
		load();
		
		MachineProxy.on_post_machine_set_event += on_post_machine_set_listener;
		Progression.on_level_change_event += on_level_change_listener;
		Main.on_before_save_event += on_before_save_listener;
		ToastLevelUp.on_toast_reward_event += on_toast_displayed_listener;
		Machine.on_machine_shutdown_event += on_machine_shutdown_listener;
		StopwatchHelper.Stop();
	}

	private void load()
	{
		RegenLimitBonus = SaveSystemHelper.get_int(REGEN_LIMIT_BONUS_SAVE_KEY);
	}

	private void save()
	{
		SaveSystemHelper.set_int(REGEN_LIMIT_BONUS_SAVE_KEY, RegenLimitBonus);
	}

	private void on_before_save_listener()
	{
		save();
	}

	private void on_level_change_listener(int current_level, int previous_level)
	{
		int level_difference = current_level - previous_level;
		// For example, going from level 3 to 6 activates levels 4, 5 and 6. Each activation uses
		// the counter set by the previous cycle call, so the bonus is chosen before the counter
		// advances.
		if (level_difference > 1)
		{
			// We multiple level-ed up. Must award the bonuses between the `previous_level` and `current_level`
			int base_level = previous_level + 1;
			for (int level = base_level; level <= current_level; level++)
			{
				if(level == base_level)
				{
					activate_level_bonus(true);
				}
				else
				{
					activate_level_bonus(false);
				}
				cycle_level_bonus(level);	
			}
		}
		else
		{
			activate_level_bonus(true);
			cycle_level_bonus(current_level);
		}
	}

	private void on_post_machine_set_listener(Machine machine)
	{
		cycle_level_bonus(MonoBehaviourSingleton<Progression>.Instance.CurrentLevel);
	}

	private void cycle_level_bonus(int current_level)
	{
		ReadOnlyCollection<LevelBonus> ordered_level_bonuses = MachineProxy.CurrentMachine.OrderedLevelUpBonuses;
		// Levels start at 1, so level 1 maps to index 0 and the list wraps around, for example
		// level 7 with 3 bonuses gives index 0. An empty list would divide by zero.
		m_level_bonus_counter = (current_level - 1) % ordered_level_bonuses.Count;
		
		m_level_bonus_sprite_name.Value = ordered_level_bonuses[m_level_bonus_counter].SpriteName;
	}
	
	private void activate_level_bonus(bool should_give_unconditionally)
	{
		ReadOnlyCollection<LevelBonus> ordered_level_bonuses = MachineProxy.CurrentMachine.OrderedLevelUpBonuses;
		if (!ordered_level_bonuses.is_index_valid(m_level_bonus_counter))
		{
			return;
		}
		
		LevelBonus level_bonus_current = ordered_level_bonuses[m_level_bonus_counter];
		
		// Without level-up toasts the bonus pays at once and nothing is queued.
		if (!MonoBehaviourSingleton<ToastManager>.Instance.IsToastLevelUpEnabled)
		{
			ordered_level_bonuses[m_level_bonus_counter].give_bonus(should_give_unconditionally);
			return;
		}
		
		if (level_bonus_current.AwardInstantly)
		{
			// Instant bonuses pay now; activate_current_pending_bonus skips them later so they are
			// not paid twice.
			level_bonus_current.give_bonus(should_give_unconditionally);
		}
		
		if (CurrentPendingBonus == null)
		{
			// Set the `CurrentPendingBonus` to the bonus we're playing back if it's not set.
			CurrentPendingBonus = level_bonus_current;
		}
		else
		{
			// Enqueue any extra bonuses hit on level-up.
			m_pending_level_bonuses.Enqueue(level_bonus_current);
		}
	}
	
	/// <summary>
	/// Each toast pays one pending bonus and moves the next one from the queue into its place.
	/// </summary>
	private void on_toast_displayed_listener()
	{
		if (MonoBehaviourSingleton<ToastManager>.Instance.IsToastLevelUpEnabled)
		{
			activate_current_pending_bonus();
		}
	}

	private void on_machine_shutdown_listener(Machine machine)
	{
		if (MonoBehaviourSingleton<ToastManager>.Instance.IsToastLevelUpEnabled)
		{
			// Shutdown - So start fresh next machine
			CurrentPendingBonus = null;
			m_pending_level_bonuses.Clear();
		}
	}
	
	private void activate_current_pending_bonus()
	{
		if (CurrentPendingBonus == null)
		{
			if (m_pending_level_bonuses.Count > 0 && m_pending_level_bonuses.Peek() != null)
			{
				CurrentPendingBonus = m_pending_level_bonuses.Dequeue();
			}
			else
			{
				return;
			}
		}
		
		if (!(CurrentPendingBonus.AwardInstantly))
		{
			CurrentPendingBonus.give_bonus(true);
		}
		
		// Check if there are more pending bonuses.
		if (m_pending_level_bonuses.Count > 0 && m_pending_level_bonuses.Peek() != null)
		{
			CurrentPendingBonus = m_pending_level_bonuses.Dequeue();
		}
		else
		{
			CurrentPendingBonus = null;
		}
	}

	public void increment_regen_limit_bonus(int amount)
	{
		// This can't be decremented because you'd roll your reel and when you unlocked the prize, your regen limit
		// would put you over your regen limit. Maybe in the future we want some kind of warning, or to only decrement
		// it when you lose this prize but have a higher than 7 thing? Otherwise players could just avoid the things
		// with their pets if they don't like them and have more than 7 free spins at the start of jackpot
		if (amount <= 0)
		{
			return;
		}

		int previous_regen_limit_bonus = RegenLimitBonus;

		RegenLimitBonus += amount;

		if (on_regen_limit_bonus_increase_event != null)
		{
			on_regen_limit_bonus_increase_event(RegenLimitBonus, previous_regen_limit_bonus);
		}
	}
}
