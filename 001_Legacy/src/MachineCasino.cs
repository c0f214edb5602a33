/*
 * Runs a casino-themed pusher machine: it registers the machine's coin prefabs, lays out the first
 * board, and decides which special coin or prize each special drop produces. init fills
 * m_coin_list in a fixed order and subscribes to chip stack level changes so that
 * m_available_chip_stacks always holds the "Silver" prefabs whose feature prerequisites are met.
 * Prefab lookup, XP filtering and chip stack picks all scan those lists, so init must run before
 * any of them. spawn_special counts the specials on the field and uses a saved counter to try a
 * prize on every third call. Otherwise it converts a coin using the FTUE spawn queue, the weighted
 * RandomCoinSelector when rubberbanding is on, or a candidate list. The machine's walls are also
 * saved under per-index keys and shut down with it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MachineCasino : Machine
{
	/// <summary>
	/// Used as the mini game key when legacy_setup_board queues the forced slot rewards.
	/// </summary>
	public const string SLOT_GAME_NAME = "SlotMachine";
	public const string CHANCE_CHIP_GAME_NAME = "ChanceChip";

	/// <summary>
	/// Board positions for the starting coins. Each rotation triple is applied through
	/// Transform.Rotate, so it adds to the spawned item's rotation instead of replacing it.
	/// </summary>
	private static readonly Vector3 		INITIAL_GAMBLER_COIN_POSITION = new Vector3( -0.173f, 0.158f, -1.738f );
	private static readonly Vector3 		INITIAL_GAMBLER_COIN_ROTATION = new Vector3( 0, 180, 0 );

	private static readonly Vector3 		INITIAL_GIFT_COIN_POSITION = new Vector3( -0.382f, 0.158f, -1.06f );
	private static readonly Vector3 		INITIAL_GIFT_COIN_ROTATION = new Vector3( 0, 180, 0 );

	private static readonly Vector3 		INITIAL_SPIN_COIN_POSITION = new Vector3( 0.413f, 0.158f, -0.454f );
	private static readonly Vector3 		INITIAL_SPIN_COIN_ROTATION = new Vector3( 0, 180, 0 );

	private static readonly Vector3 		INITIAL_CHIP_STACK_A_POSITION = new Vector3( 0.44900f, 0.118f, -1.704f );
	private static readonly Vector3 		INITIAL_CHIP_STACK_A_ROTATION = new Vector3( 0, 160, 0 );

	private static readonly Vector3 		INITIAL_CHIP_STACK_B_POSITION = new Vector3( -0.363f, 0.118f, -0.0844f );
	private static readonly Vector3 		INITIAL_CHIP_STACK_B_ROTATION = new Vector3( 0, 170, 0 );

	/// <summary>
	/// Unlike the coin rotations, this one is assigned directly to transform.rotation, so it
	/// replaces the prize's rotation.
	/// </summary>
	private static readonly Vector3			INITIAL_PRIZE_POSITION = new Vector3( 0.19f, 0.309f, -1.357f );
	private static readonly Quaternion		INITIAL_PRIZE_ROTATION = Quaternion.Euler( 0, 0, 0 );

	/// <summary>
	/// Each entry becomes one forced reward queued for its mini game during first board setup, in
	/// array order.
	/// </summary>
	private static readonly string[]		INITIAL_SLOT_MACHINE_REWARDS = { "Coins", "Prizes" };
	private static readonly string[]		INITIAL_CHANCE_CHIP_REWARDS = { "CoinShowerJackpot" };

	/// <summary>
	/// Inspector-assigned prefabs. Lookups only search m_coin_list, so a new prefab field has no
	/// effect until init adds it there.
	/// </summary>
	[SerializeField] private Coin 			m_dozer_dollar_chip_prefab;
	[SerializeField] private Coin 			m_dozer_dollar_chip_slots_prefab;
	[SerializeField] private Coin 			m_wall_chip_prefab;
	[SerializeField] private Coin 			m_gambler_chip_prefab;
	[SerializeField] private Coin 			m_slot_chip_prefab;
	[SerializeField] private Coin			m_gift_coin_prefab;
	[SerializeField] private Coin			m_giant_rewarder_coin_prefab;
	[SerializeField] private Coin			m_giant_coin_prefab;
	[SerializeField] private Coin			m_coin_shower_prefab;
	[SerializeField] private Coin			m_daily_quest_coin_prefab;
	[SerializeField] private Coin			m_spin_wheel_coin_prefab;
	[SerializeField] private Coin			m_xp_15_prefab;
	[SerializeField] private Coin			m_xp_30_prefab;
	[SerializeField] private Coin			m_xp_50_prefab;
	[SerializeField] private Coin			m_xp_75_prefab;
	[SerializeField] private Coin			m_xp_100_prefab;
	[SerializeField] private Coin			m_xp_125_prefab;
	[SerializeField] private Coin			m_xp_150_prefab;
	[SerializeField] private Coin			m_xp_200_prefab;
	[SerializeField] private Coin			m_silver_4_prefab;
	[SerializeField] private Coin			m_silver_6_prefab;
	[SerializeField] private Coin			m_silver_7_prefab;
	[SerializeField] private Coin			m_silver_8_prefab;
	[SerializeField] private Coin			m_silver_9_prefab;
	[SerializeField] private Coin			m_silver_10_prefab;
	[SerializeField] private Coin			m_silver_11_prefab;
	[SerializeField] private Coin			m_silver_12_prefab;
	[SerializeField] private Coin			m_silver_13_prefab;
	[SerializeField] private Coin			m_silver_14_prefab;
	[SerializeField] private Coin			m_seasonal_coin_prefab;
	[SerializeField] private Coin			m_timed_boost_multiplier_shake_points_prefab;
	[SerializeField] private Coin			m_timed_boost_multiplier_crafting_item_spawn_rate_prefab;
	[SerializeField] private Coin			m_timed_boost_multiplier_crafting_item_rare_spawn_weight_prefab;
	[SerializeField] private Coin			m_timed_boost_bonus_mode_prefab;
	[SerializeField] private Coin			m_instant_boost_speed_dozer_prefab;
	[SerializeField] private Coin			m_instant_boost_giant_coin_shower_prefab;
	[SerializeField] private Coin			m_instant_boost_mega_push_with_coin_wave_prefab;
	[SerializeField] private Coin			m_instant_boost_jackpot_sequence_prefab;

	/// <summary>
	/// Queued and shown by init only when TutorialManager reports it has not been shown.
	/// </summary>
	[SerializeField] private TutorialPrompt	m_chip_dozer_tutorial;

	/// <summary>
	/// Replaced wholesale by update_available_chip_stack rather than edited, so any caller still
	/// holding the old reference keeps the old contents.
	/// </summary>
	private List<Coin> m_available_chip_stacks = new List<Coin>();
	
	/// <summary>
	/// Base cap on coins whose group is neither "Basic" nor "Silver". spawn_special multiplies it
	/// by the timed bonus mode factor, so a factor of 2 gives a cap of 8.
	/// </summary>
	private const int			MAX_NON_SILVER_SPECIAL_COINS_IN_PLAY = 4;
	/// <summary>
	/// The saved counter is taken modulo this value, so it cycles 2, 0, 1, 2 and a prize is tried
	/// only when it reads 2.
	/// </summary>
	private const int			TRINKET_DROP_INTERVAL = 3;
	/// <summary>
	/// Because the counter is persisted, the three-drop cycle carries on across sessions.
	/// </summary>
	private const string		SPECIAL_DROP_COUNTER_SAVE_KEY = "special_drop_counter";
	
	// == Machine Overrides ==
	public override float BoxColliderDropChance {
		get {
			return base.BoxColliderDropChance;
		}
	}

	/// <summary>
	/// Base init runs first, then the mini games are registered, then the prefab list is built. Add
	/// order matters: get_coin_prefab_from_type returns the first match, so when a group id matches
	/// several entries and no item id is given, the earliest one added wins.
	/// </summary>
	public override void init(NamedValue<float> barrier_duration)
	{
		base.init(barrier_duration);
		
		MonoBehaviourSingleton<MiniGameManager>.Instance.set_mini_games(this, m_mini_games);
		
		// A fresh list on every init, which drops any previous contents.
		m_coin_list = new List<Coin>(); 	// the list of coins available 

		m_coin_list.Add(m_default_coin_prefab); 		// Cash
		m_coin_list.Add(m_dozer_dollar_chip_prefab); 	// Dozer Chip
		
		//special slot variant
		m_coin_list.Add(m_dozer_dollar_chip_slots_prefab);
		//Wall Chip Variant
		m_coin_list.Add(m_wall_chip_prefab);
		//Gambler Chip Variant
		m_coin_list.Add(m_gambler_chip_prefab);
		//Slot Chip Variant
		m_coin_list.Add(m_slot_chip_prefab);
		//Gift Chip Variant
		m_coin_list.Add(m_gift_coin_prefab);
		//GiantRewarder Chip Variant
		m_coin_list.Add( m_giant_rewarder_coin_prefab );
		//Giant Coin
		m_coin_list.Add( m_giant_coin_prefab );
		//Coin Shower
		m_coin_list.Add( m_coin_shower_prefab );
		//Daily Quest Coin
		m_coin_list.Add(m_daily_quest_coin_prefab);
		//Spin Wheel Coin
		m_coin_list.Add(m_spin_wheel_coin_prefab);
		
		// XP Variants
		m_coin_list.Add(m_xp_15_prefab);
		m_coin_list.Add(m_xp_30_prefab);
		m_coin_list.Add(m_xp_50_prefab);
		m_coin_list.Add(m_xp_75_prefab);
		m_coin_list.Add(m_xp_100_prefab);
		m_coin_list.Add(m_xp_125_prefab);
		m_coin_list.Add(m_xp_150_prefab);
		m_coin_list.Add(m_xp_200_prefab);

		// Chip Stack Variants
		m_coin_list.Add(m_silver_4_prefab);
		m_coin_list.Add(m_silver_6_prefab);
		m_coin_list.Add(m_silver_7_prefab);
		m_coin_list.Add(m_silver_8_prefab);
		m_coin_list.Add(m_silver_9_prefab);
		m_coin_list.Add(m_silver_10_prefab);
		m_coin_list.Add(m_silver_11_prefab);
		m_coin_list.Add(m_silver_12_prefab);
		m_coin_list.Add(m_silver_13_prefab);
		m_coin_list.Add(m_silver_14_prefab);
		
		//seasonal coin
		m_coin_list.Add(m_seasonal_coin_prefab);
		
		// Boosts
		m_coin_list.Add(m_timed_boost_multiplier_shake_points_prefab);
		m_coin_list.Add(m_timed_boost_multiplier_crafting_item_spawn_rate_prefab);
		m_coin_list.Add(m_timed_boost_multiplier_crafting_item_rare_spawn_weight_prefab);
		m_coin_list.Add(m_timed_boost_bonus_mode_prefab);
		m_coin_list.Add(m_instant_boost_speed_dozer_prefab);
		m_coin_list.Add(m_instant_boost_giant_coin_shower_prefab);
		m_coin_list.Add(m_instant_boost_mega_push_with_coin_wave_prefab);
		m_coin_list.Add(m_instant_boost_jackpot_sequence_prefab);
		// Subscribing keeps the chip stack pool in step with chip stack level changes. The handler
		// does not read its argument, so passing 0 just rebuilds the pool now. This must come
		// after all the Adds because the rebuild scans m_coin_list.
		BonusSystem.ChipStackSizeData chipStackSizeData = MonoBehaviourSingleton<BonusSystem>.Instance.ChipStackSize;
		chipStackSizeData.on_level_changed_event += update_available_chip_stack;
		update_available_chip_stack(0);

		bool tutorialShown = MonoBehaviourSingleton<TutorialManager>.Instance.get_has_been_shown(m_chip_dozer_tutorial);
		if(!tutorialShown)
		{
			MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(m_chip_dozer_tutorial);
			MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial(m_chip_dozer_tutorial);
		}
	}

	/// <summary>
	/// For each of eight group names, this reads the initial and max weights from AB variables
	/// keyed like "&lt;CHIP_WEIGHTS_KEY&gt;.Silver.&lt;INITIAL_KEY&gt;" and clamps negatives to 0
	/// before registering them. Five groups are enabled here. Wall, XP and Silver are switched on
	/// each call of the rubberbanded picker according to availability. The XP bonus multiplier
	/// starts at 0 until that picker sets it.
	/// </summary>
	protected override void init_default_coin_weights()
	{
		var coin_types = new [] {"Dollar", "Gambler", "GiantRewarder", "Gift", "Silver", "Slots", "Wall", "XP", };
		foreach (var item in coin_types) {
			var init = Mathf.Max(0f, ABVariables.get_float(string.Format("{0}.{1}.{2}", ABVariables.CHIP_WEIGHTS_KEY, item, ABVariables.INITIAL_KEY)));
			var max = Mathf.Max(0f, ABVariables.get_float(string.Format("{0}.{1}.{2}", ABVariables.CHIP_WEIGHTS_KEY, item, ABVariables.MAX_KEY)));
			RandomCoinSelector.add_item(item, init, max, false);
		}
		RandomCoinSelector.enable_item("Dollar", true);
		RandomCoinSelector.enable_item("GiantRewarder", true);
		RandomCoinSelector.enable_item("Gambler", true);
		RandomCoinSelector.enable_item("Slots", true);
		RandomCoinSelector.enable_item("Gift", true);
		RandomCoinSelector.set_bonus_multiplier("XP", 0);
	}

	protected override void on_after_screen_change_listener(ScreenType old_screen, ScreenType new_screen, bool screen_was_forced_to_changed)
	{
		base.on_after_screen_change_listener(old_screen, new_screen, screen_was_forced_to_changed);
		
		// Only arrival at the Main screen does anything here.
		if (new_screen != ScreenType.Main)
			return;
		
		// Once during an application session, show the welcome screen. Other screens might have been opened & closed before
		if (!s_welcome_screen_shown_during_session)
		{
			// Give regen to player as appropriate
			MonoBehaviourSingleton<RegenManager>.Instance.handle_offline_item_regen();
			// Go to Welcome screen after regen
			Menus.set_screen(ScreenType.Welcome);
			s_welcome_screen_shown_during_session = true;
		}
		else if (old_screen == ScreenType.Welcome)
		{
			// Coming back from Welcome refreshes the coin display before any pending seasonal
			// reward game is shown.
			MonoBehaviourSingleton<CoinManagerUI>.Instance.update_coin_amount();
			if ( MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsWaitingtoShowRewardGame )
			{
				MonoBehaviourSingleton<SeasonalContentManager>.Instance.show_reward_game();
			}
			
		}
		else if ( MonoBehaviourSingleton<SeasonalContentManager>.Instance.IsWaitingtoShowRewardGame )
		{
			MonoBehaviourSingleton<SeasonalContentManager>.Instance.show_reward_game();
		}
	}

	// Board setup code used for the first board
	protected override void legacy_setup_board()
	{
		ItemCollectable coin = null;
		Transform coin_transform = null;

		coin = create_item("Gambler");
		if (coin != null)
		{
			MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(coin);
			coin_transform = coin.transform;
			coin_transform.position = INITIAL_GAMBLER_COIN_POSITION;
			coin_transform.Rotate(INITIAL_GAMBLER_COIN_ROTATION.x, INITIAL_GAMBLER_COIN_ROTATION.y, INITIAL_GAMBLER_COIN_ROTATION.z);
		}

		coin = create_item("Gift");
		if (coin != null)
		{
			MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(coin);
			coin_transform = coin.transform;
			coin_transform.position = INITIAL_GIFT_COIN_POSITION;
			coin_transform.Rotate(INITIAL_GIFT_COIN_ROTATION.x, INITIAL_GIFT_COIN_ROTATION.y, INITIAL_GIFT_COIN_ROTATION.z);
		}

		coin = create_item("Slots");
		if (coin != null)
		{
			MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(coin);
			coin_transform = coin.transform;
			coin_transform.position = INITIAL_SPIN_COIN_POSITION;
			coin_transform.Rotate(INITIAL_SPIN_COIN_ROTATION.x, INITIAL_SPIN_COIN_ROTATION.y, INITIAL_SPIN_COIN_ROTATION.z);
		}

		// The same "Silver" / "4" prefab is created twice, once for each chip stack spot.
		coin = create_item("Silver", "4");
		if (coin != null)
		{
			MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(coin);
			coin_transform = coin.transform;
			coin_transform.position = INITIAL_CHIP_STACK_A_POSITION;
			coin_transform.Rotate(INITIAL_CHIP_STACK_A_ROTATION.x, INITIAL_CHIP_STACK_A_ROTATION.y, INITIAL_CHIP_STACK_A_ROTATION.z);
		}

		coin = create_item("Silver", "4");
		if (coin != null)
		{
			MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(coin);
			coin_transform = coin.transform;
			coin_transform.position = INITIAL_CHIP_STACK_B_POSITION;
			coin_transform.Rotate(INITIAL_CHIP_STACK_B_ROTATION.x, INITIAL_CHIP_STACK_B_ROTATION.y, INITIAL_CHIP_STACK_B_ROTATION.z);
		}
		
		//prize spots
		coin = MonoBehaviourSingleton<CollectionsManager>.Instance.create_item( "FancyBear", "Pink");
		MonoBehaviourSingleton<ItemStorage>.Instance.add_item_collectable(coin);
		coin_transform = coin.transform;
		coin_transform.position = INITIAL_PRIZE_POSITION;
		coin_transform.rotation = INITIAL_PRIZE_ROTATION;
		
		// Top up primary currency to the regen maximum
		if (MonoBehaviourSingleton<RegenManager>.Instance.CoinsToMaxRegen > 0)
		{
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PrimaryCurrency, MonoBehaviourSingleton<RegenManager>.Instance.CoinsToMaxRegen, PlayerResourceChangeType.CasinoMachineSetup);
		}

		// Each reward is queued with a count of 1 for its mini game.
		foreach (var reward in INITIAL_SLOT_MACHINE_REWARDS)
		{
			MonoBehaviourSingleton<MiniGameManager>.Instance.enqueue_forced_reward(SLOT_GAME_NAME, 1, reward);
		}

		foreach (var reward in INITIAL_CHANCE_CHIP_REWARDS)
		{
			MonoBehaviourSingleton<MiniGameManager>.Instance.enqueue_forced_reward(CHANCE_CHIP_GAME_NAME, 1, reward);
		}
	}
	
	/// <summary>
	/// With rubberbanding on, the weighted selector decides. Otherwise a candidate list is built
	/// from the usable XP coins, the available chip stacks, the wall chip (only if its
	/// prerequisites are met), four specials that are always added, and the dozer dollar chip (only
	/// when CanSpawnPremiumCurrencyCoin). get_random_coin_from_list then picks from it. A null pick
	/// yields null.
	/// </summary>
	public override GameObject get_random_special_coin_prefab( bool update_weights )
	{
		if (ABVariables.SPECIAL_COIN_RUBBERBANDING_ENABLED.Value)
		{
			return get_random_special_coin_prefab_rubberbanded(update_weights);
		}
		var list = new List<Coin>(get_available_xp_coin_types());
		list.AddRange(m_available_chip_stacks);
		if ( FeaturePrerequisite.are_feature_prerequisites_met( m_wall_chip_prefab.gameObject ) )
		{
			list.Add(m_wall_chip_prefab);
		}
		list.Add(m_gambler_chip_prefab);
		list.Add(m_slot_chip_prefab);
		list.Add(m_gift_coin_prefab);
		list.Add(m_giant_rewarder_coin_prefab);
		if (CanSpawnPremiumCurrencyCoin)
		{
			list.Add(m_dozer_dollar_chip_prefab);	
		}

		Coin coin = get_random_coin_from_list(list);
		
		if(coin == null)
		{
			return null;
		}
		
		return coin.gameObject;
	}

	/// <summary>
	/// Before choosing, this enables Wall, XP and Silver from current availability and sets the XP
	/// bonus multiplier to the number of usable XP prefabs, so three unlocked XP coins give a
	/// multiplier of 3. An "XP" or "Silver" result is resolved to a prefab from its own pool. Any
	/// other group name goes to get_coin_prefab_from_type, which returns the first registered
	/// prefab of that group.
	/// </summary>
	private GameObject get_random_special_coin_prefab_rubberbanded(bool update_weights)
	{
		var available_xp_coins = get_available_xp_coin_types();
		RandomCoinSelector.enable_item("Wall", FeaturePrerequisite.are_feature_prerequisites_met(m_wall_chip_prefab.gameObject));
		RandomCoinSelector.enable_item("XP", available_xp_coins.Count > 0);
		RandomCoinSelector.set_bonus_multiplier("XP", available_xp_coins.Count);
		RandomCoinSelector.enable_item("Silver", m_available_chip_stacks.Count > 0);
		var item = RandomCoinSelector.choose_item(update_weights);
		if (item == "XP")
		{
			var coin = get_random_coin_from_list(available_xp_coins);
			return coin != null ? coin.gameObject : null;
		}
		else if (item == "Silver")
		{
			var coin = get_random_coin_from_list(m_available_chip_stacks);
			return coin != null ? coin.gameObject : null;
		}
		return get_coin_prefab_from_type(item);
	}

	/// <summary>
	/// Recomputed on every call from m_coin_list, keeping its order. A prefab must be an
	/// XP-category coin and meet its feature prerequisites.
	/// </summary>
	private List<Coin> get_available_xp_coin_types()
	{
		var list = new List<Coin>();
		foreach (var coin in m_coin_list)
		{
			if (coin.IsCategoryXpCoin && FeaturePrerequisite.are_feature_prerequisites_met(coin.gameObject))
				list.Add(coin);
		}
		return list;
	}

	/// <summary>
	/// Returns null when no prefabs are registered. "Silver" without an item id yields a random
	/// available chip stack instead of the first match. "Red" is looked up as "GiantRewarder".
	/// Every other lookup is a linear scan: ("Silver", "4") skips the random branch and returns the
	/// first Silver prefab whose ItemId is "4". No match returns null.
	/// </summary>
	public override GameObject get_coin_prefab_from_type(string group_id, string item_id = null)
	{
		if (m_coin_list.is_null_or_empty())
		{
			return null;
		}

		if (group_id == "Silver" && string.IsNullOrEmpty(item_id))
		{
			return determine_silver_prefab();
		}
		else if (group_id == "Red")
		{
			group_id = "GiantRewarder";
		}

		int coin_count = m_coin_list.Count;
		Coin coin_prefab = null;
		for (int i = 0; i < coin_count; ++i)
		{
			coin_prefab = m_coin_list[i];
			if (coin_prefab.GroupId == group_id)
			{
				if (string.IsNullOrEmpty(item_id) || coin_prefab.ItemId == item_id)
				{
					return coin_prefab.gameObject;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Filters m_coin_list, keeping its order, into a new list of Silver prefabs whose feature
	/// prerequisites are met, then swaps it in.
	/// </summary>
	private void update_available_chip_stack(int new_level)
	{
		List<Coin> new_chip_stack_list = new List<Coin>();

		foreach (var coin in m_coin_list)
		{
			if ((coin.GroupId == "Silver") && FeaturePrerequisite.are_feature_prerequisites_met(coin.gameObject))
			{
				new_chip_stack_list.Add(coin);
			}
		}

		m_available_chip_stacks = new_chip_stack_list;
	}

	private GameObject determine_silver_prefab()
	{
		if (m_available_chip_stacks.is_null_or_empty())
		{
			return null;
		}

		// Randomly pick a chip stack from that list
		int random_index = UnityEngine.Random.Range(0, m_available_chip_stacks.Count);

		return m_available_chip_stacks[random_index].gameObject;
	}

	protected override void on_spawn_special_listener()
	{
		spawn_special();
	}

	/// <summary>
	/// Special coins are counted by walking every stored "Coin" item and skipping groups "Basic"
	/// and "Silver". The counter defaults to 2, so the very first call tries a prize. A coin is
	/// converted only when no prize was spawned and the count is below the cap. A successful prize
	/// therefore replaces the coin drop even when there is room.
	/// </summary>
	public override void spawn_special()
	{
		//count the number of non-silver chip stacks
		var totalSpecialsOnField = 0;
		var s = MonoBehaviourSingleton<ItemStorage>.Instance.get_item_by_index(0, "Coin");
		while (s != null)
		{
			if (s.GroupId != "Basic" && s.GroupId != "Silver")
				totalSpecialsOnField++;
			s = MonoBehaviourSingleton<ItemStorage>.Instance.get_next_item(s, "Coin");
		}

		var specialInterval = MachineCasino.MAX_NON_SILVER_SPECIAL_COINS_IN_PLAY * s_timed_boost_bonus_mode.ActiveFactorMaxSpecialCoinsOnField;
		var canSpawnSpecialCoin = totalSpecialsOnField < specialInterval;
		
		//every third drop will be a trinket
		var trinketSaveCounter = SaveSystemHelper.get_int(SPECIAL_DROP_COUNTER_SAVE_KEY, 2);

		var prefab = trinketSaveCounter == 2 ? MonoBehaviourSingleton<CollectionsManager>.Instance.spawn_random_prize_within_limits( this.Identifier, CollectionsManager.PrizeSpawnType.Normal ) : null;
		if (prefab == null)
		{
			if (canSpawnSpecialCoin)
			{
				// The index is read before get_next_coin is called, so the conversion is tagged
				// with the index that was current at the time of the call.
				var coin_spawn_index = MonoBehaviourSingleton<FTUESpawnManager>.Instance.CurrentCoinIndex;
				var coin_spawn = MonoBehaviourSingleton<FTUESpawnManager>.Instance.get_next_coin();
				if (coin_spawn != null && coin_spawn.Coin != null)
				{
					CoinConverter.convert_closest_coin_to_specific_special(coin_spawn.SpawnPoint, coin_spawn.Coin, true, Coin.CoinSpawnType.FTUE, coin_spawn_index);
				}
				else
				{
					// When the FTUE queue has no coin, a random coin is converted to a prefab from
					// the weighted or list-based picker, with weight updates requested.
					CoinConverter.convert_random_coin_to_specific_special(get_random_special_coin_prefab(true), true);
				}
			}
		}
		
		//increment the trinket counter
		trinketSaveCounter++;
		trinketSaveCounter = trinketSaveCounter % TRINKET_DROP_INTERVAL;
		SaveSystemHelper.set_int(SPECIAL_DROP_COUNTER_SAVE_KEY, trinketSaveCounter);
			
	}

	public override void save_machine_info()
	{
		base.save_machine_info();

		for (int i = 0; i < m_walls.Length; ++i)
		{
			CoinWall wall = m_walls[i];
			if (wall != null)
			{
				// Keys take the form Identifier + "." + prefix + index, with the index written as
				// a plain integer. Null walls are skipped but keep their slot number, so the other
				// walls' keys stay stable.
				wall.save_state(Identifier + "." + GameSaveKeys.get_save_key(GameSaveKeys.Ids.CoinWallPrefix) + i.ToString("0"));
			}
		}
	}

	public override void shutdown()
	{
		// Base shutdown runs first, then each wall that is present is shut down, and finally the
		// bonus items are cleared.
		base.shutdown();
		foreach (var wall in m_walls)
		{
			if (wall != null)
			{
				wall.shutdown();
			}
		}

		MonoBehaviourSingleton<BonusItemsManager>.Instance.clear_items();
	}

	public override Coin handle_basic_coin_landing_conversion(Coin landed_coin)
	{
		Coin coin = landed_coin;
		// Rolls the landing chance with max 1. On success the coin becomes a random available chip
		// stack tagged SilverBonus. Otherwise the landed coin is returned unchanged.
		if (MonoBehaviourSingleton<BonusSystem>.Instance.ChanceToChangeBasicToChipStackOnLanding.get_random_chance(max: 1))
		{
			coin = CoinConverter.convert_coin_to_special(landed_coin, get_coin_prefab_from_type("Silver"), CoinSpawnType: Coin.CoinSpawnType.SilverBonus);
		}

		return coin;
	}
}
