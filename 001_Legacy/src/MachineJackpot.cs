/*
 * Manages the jackpot coin pusher's coin spawning and the jackpot-related managers. init fills
 * m_coin_list with every coin prefab, and get_coin_prefab_from_type and
 * get_available_xp_coin_types then scan it, so lookups only work after init. spawn_special is
 * driven by a persisted counter: every third call tries a collection prize first, then a scripted
 * first-run coin, then a special coin or a weighted chip stack. The screen-change listener sends
 * arrivals at the main screen to the first-run tutorial, the once-per-session welcome screen, or a
 * pending mini-game. shutdown unloads the scratch-off resource that init loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// The jackpot coin pusher machine.
/// </summary>
public class MachineJackpot : Machine
{
	/// <summary>
	/// Limit on coins on the field whose group is neither Basic nor ChipStack. spawn_special
	/// multiplies it by the timed boost factor, so a factor of 2 allows conversions while fewer
	/// than 8 are present.
	/// </summary>
	private const int MAX_NON_SILVER_SPECIAL_COINS_IN_PLAY = 4;
	/// <summary>
	/// Modulus for the persisted drop counter. A collection prize is only tried when the counter
	/// reads 2, so the cycle 2, 0, 1, 2 tries once every three spawn_special calls.
	/// </summary>
	private const int TRINKET_DROP_INTERVAL = 3;
	/// <summary>
	/// spawn_special spawns a red coin only when more than 60 coins (61 or more) are on the board
	/// and no Red coin is on the field.
	/// </summary>
	private const int COIN_TOTAL_THRESHOLD_FOR_GIANT_COIN = 60;
	private const string SPECIAL_DROP_COUNTER_SAVE_KEY = "special_drop_counter";
	/// <summary>
	/// Static, so it outlives this instance and keeps the first-run tutorial from being queued
	/// twice in one process.
	/// </summary>
	private static bool m_has_original_ftue_been_activated = false;

	/// <summary>
	/// Each group is enabled in the selector by apply_per_platform_configuration and is always in
	/// the non-rubberbanded special pool.
	/// </summary>
	[SerializeField] private List<Coin> m_special_coin_types;	// Coin prefabs that are only to spawn from special spawn types (i.e. silver bonus).
	/// <summary>
	/// Joins the special pool only while CanSpawnPremiumCurrencyCoin is true.
	/// </summary>
	[SerializeField] private Coin m_dozer_dollar_coin_prefab;	// Premium currency.
	/// <summary>
	/// Offered only while its feature prerequisites are met, both in the list pool and as the
	/// selector's "Wall" item.
	/// </summary>
	[SerializeField] private Coin m_wall_coin_prefab;			// This is a special case that is available to specific types of MachineXXX classes.
	[SerializeField] private Coin m_red_coin_prefab;			// Used as a special coin and for giant coins
	[SerializeField] private Coin m_blue_coin_prefab;
	[SerializeField] private Coin m_gift_coin_prefab;
	[SerializeField] private Coin m_giant_coin_prefab;
	[SerializeField] private Coin m_slot_chip_prefab;
	[SerializeField] private Coin m_daily_quest_coin_prefab;
	[SerializeField] private Coin m_spin_wheel_coin_prefab;
	[SerializeField] private Coin m_scratch_off_coin_prefab;
	[SerializeField] private Coin m_xp_15_prefab;
	[SerializeField] private Coin m_xp_30_prefab;
	[SerializeField] private Coin m_xp_50_prefab;
	[SerializeField] private Coin m_xp_75_prefab;
	[SerializeField] private Coin m_xp_100_prefab;
	[SerializeField] private Coin m_xp_125_prefab;
	[SerializeField] private Coin m_xp_150_prefab;
	[SerializeField] private Coin m_xp_200_prefab;
	[SerializeField] private Coin m_chip_stack_2_prefab;
	[SerializeField] private Coin m_chip_stack_3_prefab;
	[SerializeField] private Coin m_chip_stack_4_prefab;
	[SerializeField] private Coin m_chip_stack_burst_prefab;
	[SerializeField] private Coin m_gem_10k_prefab;
	[SerializeField] private Coin m_gold_10k_prefab;
	[SerializeField] private Coin m_seasonal_coin_prefab;
	[SerializeField] private Coin m_timed_boost_multiplier_shake_points_prefab;
	[SerializeField] private Coin m_timed_boost_multiplier_crafting_item_spawn_rate_prefab; 
	[SerializeField] private Coin m_timed_boost_multiplier_crafting_item_rare_spawn_weight_prefab; 
	[SerializeField] private Coin m_timed_boost_bonus_mode_prefab; //Challenge machine modifier
	[SerializeField] private Coin m_instant_boost_speed_dozer_prefab;
	[SerializeField] private Coin m_instant_boost_giant_coin_shower_prefab;
	[SerializeField] private Coin m_instant_boost_mega_push_with_coin_wave_prefab;
	[SerializeField] private Coin m_instant_boost_jackpot_sequence_prefab;
	/// <summary>
	/// Loaded in init and unloaded in shutdown.
	/// </summary>
	[SerializeField] private ResourceID m_scratch_off_mini_game_resource_id;

	/// <summary>
	/// Registers the coin prefabs and initializes the machine's managers.
	/// </summary>
	public override void init(NamedValue<float> barrier_duration)
	{
		base.init(barrier_duration);

		// Fill the global coin list so we have access this for things like getting the coin count.
		m_coin_list = new List<Coin>();
		// Order matters: the lookup returns the first prefab whose group and item id match. With
		// no item id, the earliest prefab of that group wins. A prefab left out here can never be
		// found by type.
		m_coin_list.Add(m_default_coin_prefab);
		m_coin_list.Add(m_dozer_dollar_coin_prefab);
		m_coin_list.Add(m_wall_coin_prefab);
		m_coin_list.Add(m_red_coin_prefab);
		m_coin_list.Add(m_blue_coin_prefab);
		m_coin_list.Add(m_gift_coin_prefab);
		m_coin_list.Add(m_giant_coin_prefab);
		m_coin_list.Add(m_slot_chip_prefab);
		m_coin_list.Add(m_daily_quest_coin_prefab);
		m_coin_list.Add(m_spin_wheel_coin_prefab);

		m_coin_list.Add(m_xp_15_prefab);
		m_coin_list.Add(m_xp_30_prefab);
		m_coin_list.Add(m_xp_50_prefab);
		m_coin_list.Add(m_xp_75_prefab);
		m_coin_list.Add(m_xp_100_prefab);
		m_coin_list.Add(m_xp_125_prefab);
		m_coin_list.Add(m_xp_150_prefab);
		m_coin_list.Add(m_xp_200_prefab);

		m_coin_list.Add(m_chip_stack_2_prefab);
		m_coin_list.Add(m_chip_stack_3_prefab);
		m_coin_list.Add(m_chip_stack_4_prefab);
		m_coin_list.Add(m_chip_stack_burst_prefab);

		m_coin_list.Add(m_gem_10k_prefab);
		m_coin_list.Add(m_gold_10k_prefab);
		m_coin_list.Add(m_scratch_off_coin_prefab);
		m_coin_list.Add(m_seasonal_coin_prefab);

		m_coin_list.Add(m_timed_boost_multiplier_shake_points_prefab);
		m_coin_list.Add(m_timed_boost_multiplier_crafting_item_spawn_rate_prefab);
		m_coin_list.Add(m_timed_boost_multiplier_crafting_item_rare_spawn_weight_prefab);
		m_coin_list.Add(m_timed_boost_bonus_mode_prefab);

		m_coin_list.Add(m_instant_boost_speed_dozer_prefab);
		m_coin_list.Add(m_instant_boost_giant_coin_shower_prefab);
		m_coin_list.Add(m_instant_boost_mega_push_with_coin_wave_prefab);
		m_coin_list.Add(m_instant_boost_jackpot_sequence_prefab);

		// Skipped when RandomCoinSelector is null.
		apply_per_platform_configuration();

		MonoBehaviourSingleton<JackpotSlotMachine>.Instance.init();
		MonoBehaviourSingleton<JackpotSlotMachineUI>.Instance.init();
		MonoBehaviourSingleton<JackpotLetterManager>.Instance.init();
		MonoBehaviourSingleton<JackpotTutorialManager>.Instance.init();

		MonoBehaviourSingleton<DiceManager>.Instance.init();

		// Loaded before ScratchOffManager.init. shutdown reverses this by shutting the manager
		// down before unloading.
		ResourceLoader rl = ResourceLoader.get_loader_from_id(m_scratch_off_mini_game_resource_id);
		rl.load();

		MonoBehaviourSingleton<ScratchOffManager>.Instance.init();
	}

	protected override void init_default_coin_weights()
	{
		// Each name reads two AB floats, for example "CoinWeights.Blue.Initial" and
		// "CoinWeights.Blue.Max". The names must match the strings that the selector,
		// spawn_special and the lookup switch use.
		string[] coins = new string[] { "Blue", "Dollar", "Gift", "Red", "ChipStack", "SilverBurst", "Wall", "XP", "Slots" };

		for (int i = 0; i < coins.Length; i++)
		{
			string coin_name = coins[i];
			float weight_initial = ABVariables.get_float(string.Format("{0}.{1}.{2}", "CoinWeights", coin_name, "Initial"), null);
			float weight_max = ABVariables.get_float(string.Format("{0}.{1}.{2}", "CoinWeights", coin_name, "Max"), null);

			RandomCoinSelector.add_item(coin_name, weight_initial, weight_max, false, 1.0f);
		}

		// Dollar and Slots are switched on here. XP's bonus multiplier starts at zero until the
		// rubberbanded path sets it to the number of available XP coins.
		RandomCoinSelector.enable_item("Dollar", true);
		RandomCoinSelector.enable_item("Slots", true);
		RandomCoinSelector.set_bonus_multiplier("XP", 0.0f);
	}

	protected override void on_after_screen_change_listener(ScreenType old_screen, ScreenType new_screen, bool screen_was_forced_to_changed)
	{
		base.on_after_screen_change_listener(old_screen, new_screen, screen_was_forced_to_changed);

		// We only care about the main screen in this method.
		if (new_screen != ScreenType.Main)
		{
			return;
		}

		// Three exclusive branches. The first run for a new player shows the tutorial. Otherwise
		// the first arrival at Main in a session shows the welcome screen. Later arrivals resume
		// any pending mini-game.
		if (StateScript.IsNewPlayer && !m_has_original_ftue_been_activated && !TutorialManager.IgnorePlayerRedirects)
		{
			MonoBehaviourSingleton<CoinManagerUI>.Instance.update_coin_amount();
			MonoBehaviourSingleton<HUDManager>.Instance.TapHereHidden = true;
			MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(m_you_have_coins_ftue, on_tutorial_dismissed_listener);
			MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial(m_you_have_coins_ftue);
			m_has_original_ftue_been_activated = true;
			// Also set here so a new player who saw the tutorial does not get the welcome screen
			// this session.
			Machine.s_welcome_screen_shown_during_session = true;
		}
		else if (!Machine.s_welcome_screen_shown_during_session)
		{
			// Show the welcome screen once per session.
			MonoBehaviourSingleton<RegenManager>.Instance.handle_offline_item_regen();

			// When the player comes back to Main from Welcome, the else branch below runs with
			// old_screen == Welcome.
			Menus.set_screen(ScreenType.Welcome, false);

			Machine.s_welcome_screen_shown_during_session = true;
		}
		else
		{
			// Coming from Welcome, a scratch-off with points earned takes priority over the
			// seasonal reward game. From any other screen, only the seasonal game is checked.
			if (old_screen == ScreenType.Welcome)
			{
				MonoBehaviourSingleton<CoinManagerUI>.Instance.update_coin_amount();

				// If a scratch off reward is still waiting, resume that game.
				if (MonoBehaviourSingleton<ScratchOffManager>.Instance.CurrentPointsEarned > 0)
				{
					MonoBehaviourSingleton<ScratchOffManager>.Instance.resume_play_from_quit();
				}
				else if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsWaitingtoShowRewardGame)
				{
					MonoBehaviourSingleton<SeasonalContentManager>.Instance.show_reward_game();
				}
			}
			else
			{
				if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsWaitingtoShowRewardGame)
				{
					MonoBehaviourSingleton<SeasonalContentManager>.Instance.show_reward_game();
				}
			}
		}
	}

	public override void save_machine_info()
	{
		base.save_machine_info();

		for (int i = 0; i < m_walls.Length; i++)
		{
			if (m_walls[i] != null)
			{
				// The key is Identifier, a dot, the wall prefix and the index, so slot 2 saves
				// under "<Identifier>.<prefix>2". Null slots are skipped without shifting the
				// indexes of the others.
				m_walls[i].save_state(Identifier + "." + GameSaveKeys.get_save_key(GameSaveKeys.Ids.CoinWallPrefix) + i.ToString("0"));
			}
		}
	}

	public override void shutdown()
	{
		base.shutdown();

		for (int i = 0; i < m_walls.Length; i++)
		{
			if (m_walls[i] != null)
			{
				m_walls[i].shutdown();
			}
		}

		// The manager is shut down before its resource is unloaded, the reverse of init.
		MonoBehaviourSingleton<ScratchOffManager>.Instance.shutdown();
		ResourceLoader rl = ResourceLoader.get_loader_from_id(m_scratch_off_mini_game_resource_id);
		rl.unload();

		MonoBehaviourSingleton<BonusItemsManager>.Instance.clear_items();
	}

	/// <summary>
	/// Enables the special coin types in the random coin selector.
	/// </summary>
	private void apply_per_platform_configuration()
	{
		if (RandomCoinSelector != null)
		{
			// enable special coin types
			for (int i = 0; i < m_special_coin_types.Count; ++i)
			{
				RandomCoinSelector.enable_item(m_special_coin_types[i].GroupId, true);
			}
		}
	}

	/// <summary>
	/// Returns a random coin prefab.
	/// </summary>
	public override GameObject get_random_special_coin_prefab(bool update_weights)
	{
		// The AB flag picks between the weighted selector and a pool built from prefab lists.
		if (((ABVariable<bool>)ABVariables.SPECIAL_COIN_RUBBERBANDING_ENABLED).Value)
		{
			return get_random_special_coin_prefab_rubberbanded(update_weights);
		}
		else
		{
			// Copies the serialized list so that adding XP, wall and dollar coins never changes
			// m_special_coin_types. The pool is rebuilt on each call, so prerequisite changes take
			// effect at once.
			List<Coin> coin_prefab_least_list = new List<Coin>(m_special_coin_types);
			coin_prefab_least_list.AddRange(get_available_xp_coin_types());

			if (FeaturePrerequisite.are_feature_prerequisites_met(m_wall_coin_prefab.gameObject))
			{
				coin_prefab_least_list.Add(m_wall_coin_prefab);
			}

			if (CanSpawnPremiumCurrencyCoin)
			{
				coin_prefab_least_list.Add(m_dozer_dollar_coin_prefab);
			}

			Coin random_special_coin_prefab = get_random_coin_from_list(coin_prefab_least_list);
			return random_special_coin_prefab == null ? null : random_special_coin_prefab.gameObject;
		}
	}

	private GameObject get_random_special_coin_prefab_rubberbanded(bool update_weights)
	{
		List<Coin> xp_coins = get_available_xp_coin_types();

		// Selector state is refreshed before every choice. With 3 XP coins available, XP is
		// enabled with a bonus multiplier of 3. With none, it is disabled.
		RandomCoinSelector.enable_item("Wall", FeaturePrerequisite.are_feature_prerequisites_met(m_wall_coin_prefab.gameObject));
		RandomCoinSelector.enable_item("XP", xp_coins.Count > 0);
		RandomCoinSelector.set_bonus_multiplier("XP", xp_coins.Count);

		string next_type = RandomCoinSelector.choose_item(update_weights);

		// "XP" is a category, so a concrete XP prefab is drawn from the available ones. Any other
		// name resolves through get_coin_prefab_from_type and its alias table.
		if (next_type == "XP")
		{
			Coin get_random_xp_coin = get_random_coin_from_list(xp_coins);
			return get_random_xp_coin != null ? get_random_xp_coin.gameObject : null;
		}
		else
		{
			return get_coin_prefab_from_type(next_type);
		}
	}

	/// <summary>
	/// Gets the coin prefab matching the given id and optionally item id.
	/// </summary>
	public override GameObject get_coin_prefab_from_type(string type_id, string item_id = null)
	{
		// Returns null before init has filled the list.
		if (m_coin_list.is_null_or_empty<Coin>())
		{
			return null;
		}

		// We need to map the actual RNG has String type to it's counterpart for now.
		string real_type_id = type_id;

		// Maps selector and spawn names to prefab group ids, and item ids where needed. For
		// example "XP50" becomes group XP with item "50". "Silver" becomes a chip stack whose size
		// is picked by weight. Names not listed pass through unchanged.
		switch (type_id)
		{
			case "Gold":
				{
					real_type_id = "Basic";
					break;
				}
			case "Orange":
				{
					real_type_id = "Gift";
					break;
				}
			case "Teal":
				{
					real_type_id = "Wall";
					break;
				}
			case "XP15":
			{
					// We need to break this out into type and sub type.
					real_type_id = "XP";
					item_id = "15";
					break;
			}
			case "XP30":
			{
					real_type_id = "XP";
					item_id = "30";
					break;
			}
			case "XP50":
			{
				real_type_id = "XP";
				item_id = "50";
				break;
			}
			case "XP75":
			{
				real_type_id = "XP";
				item_id = "75";
				break;
			}
			case "XP100":
			{
				real_type_id = "XP";
				item_id = "100";
				break;
			}
			case "XP125":
			{
				real_type_id = "XP";
				item_id = "125";
				break;
			}
			case "XP150":
			{
				real_type_id = "XP";
				item_id = "150";
				break;
			}
			case "XP200":
			{
				real_type_id = "XP";
				item_id = "200";
				break;
			}
			case "Silver":
			{
				real_type_id = "ChipStack";
				// get_random_chip_stack_by_weights calls back into this method with ChipStack2, 3
				// or 4, and its item id then narrows this lookup.
				GameObject chip_stack_coin = get_random_chip_stack_by_weights();
				item_id = chip_stack_coin.GetComponent<Coin>().ItemId;
				break;
			}
			case "ChipStack2":
			{
				real_type_id = "ChipStack";
				item_id = "2";
				break;
			}
			case "ChipStack3":
			{
				real_type_id = "ChipStack";
				item_id = "3";
				break;
			}
			case "ChipStack4":
			{
				real_type_id = "ChipStack";
				item_id = "4";
				break;
			}
			case "ChipSlots":
			{
				real_type_id = "Slots";
				break;
			}
		}

		// The basic type of coins never have item ids.
		if (real_type_id == "Basic")
		{
			// Clearing the item id lets any Basic prefab match, whatever item id the caller
			// passed.
			item_id = null;
		}

		// We need special logic to handle the items with a group id of "Gem".
		if (real_type_id == "Gem")
		{
			// Only item "10k" maps to Gem10k. Any other gem item, including none, resolves to the
			// dollar coin.
			if (item_id == "10k")
			{
				real_type_id = "Gem10k";
			}
			else
			{
				real_type_id = "Dollar";
			}
		}

		// Find our coin game object in our list of registered ones.
		int coin_count = m_coin_list.Count;
		Coin coin = null;
		for (int i = 0; i < coin_count; i++)
		{
			coin = m_coin_list[i];

			// Check if we have the correct coin.
			if (coin.GroupId == real_type_id)
			{
				// Check if we have correct item Id.
				if (string.IsNullOrEmpty(item_id) || coin.ItemId == item_id)
				{
					// We found our coin.
					return coin.gameObject;
				}
			}
		}

		// We didn't find a coin with the specified type and coin id.
		return null;
	}

	/// <summary>
	/// Builds a new list on each call from registered prefabs flagged as XP whose prerequisites are
	/// met. It can be empty, which disables XP in the rubberbanded path.
	/// </summary>
	private List<Coin> get_available_xp_coin_types()
	{
		List<Coin> list = new List<Coin>();

		foreach (Coin coin in m_coin_list)
		{
			if (coin.IsCategoryXpCoin && FeaturePrerequisite.are_feature_prerequisites_met(coin.gameObject))
			{
				list.Add(coin);
			}
		}

		return list;
	}

	protected override void on_silver_bonus_listener()
	{
		// A silver bonus always yields a chip stack, with its size chosen by the AB weights.
		GameObject chip_stack_coin_to_spawn = get_random_chip_stack_by_weights();

		CoinConverter.convert_random_coin_to_specific_special(chip_stack_coin_to_spawn, true, Coin.CoinSpawnType.Normal);
	}

	protected override void on_spawn_special_listener()
	{
		spawn_special();
	}

	/// <summary>
	/// Order of checks: a collection prize (every third call), then the next scripted first-run
	/// coin, then a special coin if under the field cap, otherwise a chip stack. The counter
	/// advances whichever branch ran.
	/// </summary>
	public override void spawn_special()
	{
		// Count up the number of coins of interest that are on the machine board
		int num_coins_of_interest_on_board = 0;
		int num_special_coins_on_board = 0;
		foreach (ItemCollectable item in MonoBehaviourSingleton<ItemStorage>.Instance.CollectablesOnField)
		{
			// Only coin items count. Red counts toward both totals, because the first total
			// includes every group except Basic and ChipStack.
			if (item.SystemId == "Coin")
			{
				if (item.GroupId != "Basic" && item.GroupId != "ChipStack")
				{
					++num_coins_of_interest_on_board;
				}

				if (item.GroupId == "Red")
				{
					++num_special_coins_on_board;
				}
			}
		}

		// With a boost factor of 1, special conversions are allowed while fewer than 4 such coins
		// are on the field.
		bool can_convert_to_special = num_coins_of_interest_on_board < (MAX_NON_SILVER_SPECIAL_COINS_IN_PLAY * s_timed_boost_bonus_mode.ActiveFactorMaxSpecialCoinsOnField);
		// The default of 2 means the first call ever made tries a collection prize.
		int special_drop_counter = SaveSystemHelper.get_int(SPECIAL_DROP_COUNTER_SAVE_KEY, 2);

		GameObject collections_manager_coin = null;
		if (special_drop_counter == 2)
		{
			collections_manager_coin = MonoBehaviourSingleton<CollectionsManager>.Instance.spawn_random_prize_within_limits(Identifier, CollectionsManager.PrizeSpawnType.Normal);
		}

		// If no collection prize was spawned:
		if (collections_manager_coin == null)
		{
			// Read before get_next_coin and passed on as the spawn point type of the converted
			// coin.
			int spawn_point_type = MonoBehaviourSingleton<FTUESpawnManager>.Instance.CurrentCoinIndex;
			FTUECoinSpawn ftue_spawn = MonoBehaviourSingleton<FTUESpawnManager>.Instance.get_next_coin();

			if (ftue_spawn != null && ftue_spawn.Coin != null)
			{
				CoinConverter.convert_closest_coin_to_specific_special(ftue_spawn.SpawnPoint, ftue_spawn.Coin, true, Coin.CoinSpawnType.FTUE, spawn_point_type);
			}
			else
			{
				GameObject chip_stack_coin_to_spawn = null;

				if (can_convert_to_special)
				{
					int max_number_of_silver_coins_to_spawn_giant = COIN_TOTAL_THRESHOLD_FOR_GIANT_COIN;
					// Strictly greater than, so exactly 60 coins on the board does not trigger a
					// red coin.
					bool should_spawn_big_red_coin = (MonoBehaviourSingleton<ItemStorage>.Instance.NumCoinsOnBoard > max_number_of_silver_coins_to_spawn_giant);

					// There are no red coins on machine, so we want to convert everything over to give the player a nice red coin to clear out lots of things.
					if (should_spawn_big_red_coin && num_special_coins_on_board <= 0)
					{
						chip_stack_coin_to_spawn = m_red_coin_prefab.gameObject;
					}
					else
					{
						chip_stack_coin_to_spawn = get_random_special_coin_prefab(true);
					}
				}
				else
				{
					// Once the field cap is reached, only chip stacks are produced until coins of
					// interest leave the field.
					chip_stack_coin_to_spawn = get_random_chip_stack_by_weights();
				}

				CoinConverter.convert_random_coin_to_specific_special(chip_stack_coin_to_spawn, true, Coin.CoinSpawnType.Normal);
			}
		}

		special_drop_counter++;
		// Wraps into 0..2. For example a stored 2 becomes 3 and then 0, so the next prize attempt
		// is three calls away.
		special_drop_counter %= TRINKET_DROP_INTERVAL;
		SaveSystemHelper.set_int(SPECIAL_DROP_COUNTER_SAVE_KEY, special_drop_counter);
	}

	public override Coin handle_basic_coin_landing_conversion(Coin landed_coin)
	{
		Coin converted_coin = landed_coin;

		// When the check fails, the landed coin is returned unchanged.
		if (can_change_basic_to_silver_on_landing())
		{
			converted_coin = CoinConverter.convert_coin_to_special(landed_coin, get_random_chip_stack_by_weights(), true, Coin.CoinSpawnType.SilverBonus, -1);
		}

		return converted_coin;
	}

	/// <summary>
	/// Weighted pick over ChipStack2, 3 and 4. value runs from 1 to total. With weights 5, 3 and 2
	/// (total 10): 9–10 gives a four-stack, 6–8 a three-stack and 1–5 a two-stack. A zero weight
	/// removes that band. If all weights are zero, value is 1 and the result is the two-stack.
	/// </summary>
	private GameObject get_random_chip_stack_by_weights()
	{
		int weight_2 = ((ABVariable<int>)ABVariables.CHIP_STACK_WEIGHT_2).Value;
		int weight_3 = ((ABVariable<int>)ABVariables.CHIP_STACK_WEIGHT_3).Value;
		int weight_4 = ((ABVariable<int>)ABVariables.CHIP_STACK_WEIGHT_4).Value;

		int total = weight_2 + weight_3 + weight_4;

		int value = UnityEngine.Random.Range(0, total) + 1;

		// The weight_4 > 0 test stops a zero four-stack weight from being chosen when value lands
		// on the top of the range.
		if (value > (total - weight_4) && weight_4 > 0)
		{
			return get_coin_prefab_from_type("ChipStack4");
		}
		else if (value <= (total - weight_4) && value > weight_2 && weight_3 > 0)
		{
			return get_coin_prefab_from_type("ChipStack3");
		}
		else
		{
			return get_coin_prefab_from_type("ChipStack2");
		}
	}
}
