using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The haunted machine's full moon mode, a state machine (Inactive, Active, Ending). Time added to
/// it (bought, or from the debug menu) starts it; while it is active the coins and prizes of the
/// paired groups turn into their full moon forms one after another, and when it ends they turn
/// back. The mode's flags are named values for the HUD.
/// </summary>
public class FullMoonMode : MonoBehaviourSingleton<FullMoonMode>
{
	[Serializable]
	private class GroupPair
	{
		public string NormalGroup = string.Empty;
		public string FullMoonGroup = string.Empty;
	}

	private const float SECONDS_BETWEEN_CONVERSIONS = 0.05f;

	/// <summary>The seconds bought.</summary>
	public static event Action<float> on_full_moon_time_purchased_event;

	[SerializeField]
	private GroupPair[] m_coin_groups = new GroupPair[0];
	[SerializeField]
	private GroupPair[] m_prize_groups = new GroupPair[0];

	public NamedValueBool m_full_moon_mode_is_active;
	public NamedValueBool m_full_moon_mode_badge_is_active;
	public bool m_near_miss_display_result;

	/// <summary>
	/// The near-miss checks, each switched on or off by name for testing.
	/// </summary>
	public static readonly Dictionary<string, bool> NEAR_MISS_DEBUG_TOGGLES = new Dictionary<string, bool>();

	private readonly Dictionary<FullMoonStateIDs, FullMoonState> m_states = new Dictionary<FullMoonStateIDs, FullMoonState>
	{
		{ FullMoonStateIDs.Inactive, new FullMoonStateInactive() },
		{ FullMoonStateIDs.Active, new FullMoonStateActive() },
		{ FullMoonStateIDs.Ending, new FullMoonStateEnding() },
	};
	private readonly List<Coin> m_coins_to_convert = new List<Coin>();
	private readonly List<ItemTypePrize> m_prizes_to_convert = new List<ItemTypePrize>();
	private FullMoonState m_current_state;
	private int m_conversions_running;

	public float FullMoonModeTimeRemaining { get; set; }

	public bool NearMissTriggeredThisSession { get; set; }

	public bool NearMissSpawnedSomething { get; set; }

	public bool IsConversionInProgress
	{
		get { return m_conversions_running > 0; }
	}

	/// <summary>
	/// Items turn into their full moon forms while the mode is active, and back as it ends.
	/// </summary>
	private bool IsTurningToFullMoon
	{
		get { return m_current_state != null && m_current_state.get_state_name() == FullMoonStateIDs.Active; }
	}

	private void Awake()
	{
		Instance = this;
		m_full_moon_mode_is_active = NamedValueRegistry.Root.set_bool("FullMoonMode.IsActive", false);
		m_full_moon_mode_badge_is_active = NamedValueRegistry.Root.set_bool("FullMoonMode.BadgeIsActive", false);
		transition_to_state(FullMoonStateIDs.Inactive);
	}

	private void Update()
	{
		if (m_current_state != null && m_current_state.get_state_name() != FullMoonStateIDs.Inactive)
		{
			m_current_state.update(Time.deltaTime);
		}
	}

	public void transition_to_state(FullMoonStateIDs state)
	{
		m_current_state = m_states[state];
		m_current_state.begin_state();
	}

	/// <summary>
	/// Adds time; an inactive mode starts.
	/// </summary>
	public void add_full_moon_time(float seconds)
	{
		FullMoonModeTimeRemaining += seconds;
		if (m_current_state.get_state_name() == FullMoonStateIDs.Inactive)
		{
			transition_to_state(FullMoonStateIDs.Active);
		}
	}

	public void purchase_time(float seconds)
	{
		add_full_moon_time(seconds);
		on_full_moon_time_purchased_event?.Invoke(seconds);
	}

	/// <summary>
	/// Lists the coins and prizes to turn: into their full moon forms while the mode is active, back
	/// as it ends.
	/// </summary>
	public void get_items_to_convert()
	{
		m_coins_to_convert.Clear();
		m_prizes_to_convert.Clear();
		foreach (ItemCollectable item in MonoBehaviourSingleton<ItemStorage>.Instance.CollectablesOnField)
		{
			if (item is Coin && get_target_group(m_coin_groups, item.GroupId) != null)
			{
				m_coins_to_convert.Add((Coin)item);
			}
			else if (item is ItemTypePrize && get_target_group(m_prize_groups, item.GroupId) != null)
			{
				m_prizes_to_convert.Add((ItemTypePrize)item);
			}
		}
	}

	public IEnumerator full_moon_coin_transform_coroutine()
	{
		m_conversions_running++;
		foreach (Coin coin in m_coins_to_convert.ToArray())
		{
			string group = coin != null && MachineProxy.HasCurrentMachine ? get_target_group(m_coin_groups, coin.GroupId) : null;
			if (group != null)
			{
				CoinConverter.convert_coin_to_special(coin, MachineProxy.CurrentMachine.get_coin_prefab_from_type(group));
				yield return new WaitForSeconds(SECONDS_BETWEEN_CONVERSIONS);
			}
		}
		m_conversions_running--;
	}

	public IEnumerator full_moon_prize_transform_coroutine()
	{
		m_conversions_running++;
		CollectionsManager.PrizeSpawnType spawn_type = IsTurningToFullMoon ? CollectionsManager.PrizeSpawnType.FullMoonTransform : CollectionsManager.PrizeSpawnType.FullMoonTransformRevert;
		foreach (ItemTypePrize prize in m_prizes_to_convert.ToArray())
		{
			string group = prize != null ? get_target_group(m_prize_groups, prize.GroupId) : null;
			if (group != null)
			{
				GameObject new_prize = MonoBehaviourSingleton<CollectionsManager>.Instance.spawn_specific_prize(group, prize.ItemId, spawn_type);
				if (new_prize != null)
				{
					new_prize.transform.position = prize.transform.position;
					MonoBehaviourSingleton<ItemStorage>.Instance.remove_item_collectable(prize);
					Destroy(prize.gameObject);
				}
				yield return new WaitForSeconds(SECONDS_BETWEEN_CONVERSIONS);
			}
		}
		m_conversions_running--;
	}

	private string get_target_group(GroupPair[] pairs, string group_id)
	{
		foreach (GroupPair pair in pairs)
		{
			if (IsTurningToFullMoon ? pair.NormalGroup == group_id : pair.FullMoonGroup == group_id)
			{
				return IsTurningToFullMoon ? pair.FullMoonGroup : pair.NormalGroup;
			}
		}
		return null;
	}
}
