// The host example. Unity would load the scenes and run the frames; here this program does it:
// it sets the data folder, registers a builder for each scene ("Loading": the Loading component
// with its loading text; "Main": Main with the managers and the machine the scene would hold, as
// README lists them), loads "Loading", runs the frames and prints what the player would see.
// dotnet run --project Player -- [--frames N] [--taps N] [--press NAME@SECOND] [--data FOLDER] [--development]
// --taps: the player taps the machine's drop area that many times, one tap a second.
// --press NAME@SECOND: the player presses the button whose callback is NAME at that second.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using static UnitTest.UnityUnitTestHelper;

public static class Program
{
	public static int Main(string[] args)
	{
		// Frames are counted 60 to a second throughout, so the default 600 is ten seconds of play.
		int frames = 600;
		int taps = 0;
		string data_path = Path.Combine(Path.GetTempPath(), "coin-dozer-player");
		bool development = false;
		List<string[]> presses = new List<string[]>();
		for (int i = 0; i < args.Length; i++)
		{
			// Each option takes the next argument. An option left at the end with no value is
			// ignored, and a value that is not a whole number throws.
			if (args[i] == "--frames" && i + 1 < args.Length)
			{
				frames = int.Parse(args[++i]);
			}
			else if (args[i] == "--taps" && i + 1 < args.Length)
			{
				taps = int.Parse(args[++i]);
			}
			else if (args[i] == "--press" && i + 1 < args.Length)
			{
				// The value must be NAME@SECOND with whole seconds. It is split once here, and the
				// second is parsed on every frame.
				presses.Add(args[++i].Split('@'));
			}
			else if (args[i] == "--data" && i + 1 < args.Length)
			{
				data_path = args[++i];
			}
			else if (args[i] == "--development")
			{
				development = true;
			}
		}

		// The data folder and the debug flag are set before any scene is registered or loaded.
		Engine.Reset(data_path);
		Debug.isDebugBuild = development;
		register_scenes();
		SceneManager.LoadScene("Loading");
		for (int frame = 1; frame <= frames; frame++)
		{
			// One tap a second for the first N seconds, so --taps 3 taps at frames 60, 120 and
			// 180. The point is at half the screen width and a quarter of its height.
			if (frame % 60 == 0 && frame / 60 <= taps)
			{
				Input.AddTouch(new Vector2(Screen.width * 0.5f, Screen.height * 0.25f), TouchPhase.Began);
			}
			foreach (string[] press in presses)
			{
				// NAME@2 fires at frame 120. Second 0 never fires because frames start at 1, and
				// neither does a second past the last frame.
				if (frame == int.Parse(press[1]) * 60)
				{
					DefaultCallbackRegistry.Instance.call(press[0], 0, null);
				}
			}
			Engine.Step();
		}
		// Read after the last frame, so this is the state the run ends in.
		Console.WriteLine(string.Format("After {0} frames: machine {1}, {2} coins on the board, {3} coins to drop",
			frames, MachineProxy.CurrentMachineIdentifier, ItemStorage.Instance.NumCoinsOnBoard, CoinManager.Instance.PlayerCoins));
		Console.WriteLine(string.Format("Screen {0}, {1} dialogs open, machine {2}", Menus.CurrentScreen,
			DialogManager.Instance.NumDialogs, MachineProxy.CurrentMachine.IsPaused ? "paused" : "running"));
		Engine.Quit();
		return 0;
	}

	/// <summary>
	/// The scenes of the game, each built as the scene would hold it when it loads.
	/// </summary>
	public static void register_scenes()
	{
		SceneManager.RegisterScene("Loading", build_loading_scene);
		SceneManager.RegisterScene("Main", build_main_scene);
	}

	private static void build_loading_scene()
	{
		TextMesh loading_text = new GameObject("LoadingText").AddComponent<TextMesh>();
		// The loading text goes into Loading's field by name, as the scene would set it.
		create_unit_test_object<Loading>(null, new Dictionary<string, object> { { "m_loading_text", loading_text } });
	}

	public static void build_main_scene()
	{
		create_unit_test_object<sGame>(null, null);
		Camera main_camera = new GameObject("Main Camera").AddComponent<Camera>();
		// One empty array serves all four sound lists.
		Sound.SerializableSoundData[] no_sounds = new Sound.SerializableSoundData[0];
		create_unit_test_object<ShakeSystem>(null, new Dictionary<string, object>
		{
			{ "m_camera_to_shake", main_camera },
			{ "m_no_shake_sounds", no_sounds },
			{ "m_small_shake_sounds", no_sounds },
			{ "m_medium_shake_sounds", no_sounds },
			{ "m_large_shake_sounds", no_sounds },
			{ "m_shake_tutorial_small_prompt", new TutorialPrompt { ResourceId = new ResourceID("Tutorials/ShakeSmall"), SaveKey = "Tutorial.ShakeSmall" } },
			{ "m_shake_tutorial_med_prompt", new TutorialPrompt { ResourceId = new ResourceID("Tutorials/ShakeMedium"), SaveKey = "Tutorial.ShakeMedium" } },
			{ "m_shake_tutorial_big_prompt", new TutorialPrompt { ResourceId = new ResourceID("Tutorials/ShakeBig"), SaveKey = "Tutorial.ShakeBig" } },
		});
		// BoostManager and its boost children come before the boost of the day, whose data finds
		// its boost through BoostManager.Instance.
		BoostManager boosts = create_unit_test_object<BoostManager>(null, null);
		add_child<InstantBoostSpeedDozer>(boosts);
		add_child<InstantBoostGiantCoinShower>(boosts);
		add_child<InstantBoostMegaPushWithCoinWave>(boosts);
		add_child<InstantBoostJackpotSequence>(boosts);
		add_child<TimedBoostBonusMode>(boosts);
		add_child<TimedBoostOfflineRegen>(boosts);
		add_child<TimedBoostMultiplierShakePoints>(boosts);
		add_child<TimedBoostMultiplierCraftingItemSpawnRate>(boosts);
		add_child<TimedBoostMultiplierCraftingItemRareSpawnWeight>(boosts);
		CraftingBoostOfTheDay boost_of_the_day = add_child<CraftingBoostOfTheDay>(create_unit_test_object<CraftingManager>(null, null));
		RewardBase boost_reward = add_child<RewardInstantBoostGiantCoinShower>(boost_of_the_day);
		CraftingBoostOfTheDayWeightedData boost_data = add_child<CraftingBoostOfTheDayWeightedData>(boost_of_the_day, new Dictionary<string, object>
		{
			{ "m_boost", BoostManager.Instance.GetComponentInChildren<InstantBoostGiantCoinShower>() },
			{ "m_weight", 1f },
			{ "m_reward", boost_reward },
		});
		// Set only once the data exists, since the data is itself a child of the boost of the day.
		set_field(boost_of_the_day, "m_ftue_boost_data", boost_data);
		create_unit_test_object<Main>(null, null);
		PlayerResourceManager resources = create_unit_test_object<PlayerResourceManager>(null, null);
		add_child<PrimaryCurrencyPlayerResource>(resources, new Dictionary<string, object>
		{
			{ "m_identifier", "Coins" },
			{ "m_player_resource_type", PlayerResourceType.PrimaryCurrency },
			{ "m_name_singular", "Coin" },
			{ "m_name_plural", "Coins" },
		});
		add_child<PremiumCurrencyPlayerResource>(resources, new Dictionary<string, object>
		{
			{ "m_identifier", "DozerDollars" },
			{ "m_player_resource_type", PlayerResourceType.PremiumCurrency },
			{ "m_name_singular", "Dozer Dollar" },
			{ "m_name_plural", "Dozer Dollars" },
		});
		add_child<PlayerResource>(resources, new Dictionary<string, object>
		{
			{ "m_identifier", "SpinWheelSpins" },
			{ "m_player_resource_type", PlayerResourceType.SpinWheelSpins },
		});
		add_child<PlayerResource>(resources, new Dictionary<string, object>
		{
			{ "m_identifier", "SeasonalPoints" },
			{ "m_player_resource_type", PlayerResourceType.SeasonalPoints },
		});
		build_prizes();
		build_hud();
		build_puzzles();
		DictionaryMachineRewards chests = new DictionaryMachineRewards();
		set_field(chests, "m_keys", new List<MachineNames> { MachineNames.RedBrick });
		set_field(chests, "m_values", new List<GameObject> { new GameObject("RedBrickChests") });
		create_unit_test_object<RewardedChestManager>(null, new Dictionary<string, object> { { "m_machine_reward_sets", chests } });
		build_machine();
		build_welcome_screen();
		create_unit_test_object<WidgetDebugCoinDozer>(null, null);
	}

	/// <summary>
	/// The screen loader's entry for the Welcome screen, a dialog loaded from its prefab: the
	/// welcome-back dialog, with its loading spinner, the tween that shows its close button and the
	/// coins that fly in for the regen it pays.
	/// </summary>
	private static void build_welcome_screen()
	{
		// The same object carries DialogBase and DialogWelcomeBack, and the whole object is
		// registered as the prefab.
		GameObject prefab = new GameObject("WelcomeDialog");
		create_unit_test_object<DialogBase>(prefab, new Dictionary<string, object>
		{
			{ "m_name", "WelcomeDialog" },
			{ "m_additional_prefabs", new GameObject[0] },
			{ "m_on_create_resource_ids", new ResourceID[0] },
		});
		GameObject loading_spin = new GameObject("LoadingSpin");
		loading_spin.transform.SetParent(prefab.transform);
		create_unit_test_object<DialogWelcomeBack>(prefab, new Dictionary<string, object>
		{
			{ "m_flyoff_primary_currency_reward", new ResourceID("Flyoffs/Coin") },
			{ "m_show_help_tweens", new UITweener[0] },
			{ "m_enable_close_tween", add_child<TweenPosition>(prefab.transform) },
			{ "m_loading_spin", loading_spin },
			{ "m_fly_off_start_position", prefab.transform },
		});
		// These paths must match the ResourceIDs that the loader and the dialog use:
		// Screens/WelcomeDialog and Flyoffs/Coin.
		Resources.Register("Screens/WelcomeDialog", prefab);
		Resources.Register("Flyoffs/Coin", create_unit_test_object<FlyoffBase>(null, null).gameObject);

		ResourceLoader loader = add_child<ResourceLoader>(create_unit_test_object<ScreenResourceLoader>(null, null), new Dictionary<string, object>
		{
			{ "m_resource_id", new ResourceID("Screens/WelcomeDialog") },
		});
		ScreenResourceLoader.ScreenResourceData welcome = new ScreenResourceLoader.ScreenResourceData();
		set_field(welcome, "m_screen", ScreenType.Welcome);
		set_field(welcome, "m_or_resource_loader", loader);
		set_field(welcome, "m_is_dialog", true);
		// The Welcome entry is the only one in the loader's list.
		set_field(ScreenResourceLoader.Instance, "m_screen_resource_data", new[] { welcome });
	}

	/// <summary>
	/// The prize line the original machine lays on its first board: the bear, in four colours.
	/// </summary>
	private static void build_prizes()
	{
		CollectionsManager collections = create_unit_test_object<CollectionsManager>(null, new Dictionary<string, object>
		{
			{ "PREFAB_FX_NEW_PRIZE_SPARKLE", new GameObject("NewPrizeSparkle") },
		});
		string[] colours = { "Pink", "Blue", "Red", "Yellow" };
		ItemTypePrize[] prizes = new ItemTypePrize[colours.Length];
		for (int i = 0; i < colours.Length; i++)
		{
			GameObject prefab = new GameObject("Bear" + colours[i]);
			prefab.tag = "Trinket";
			prefab.AddComponent<Rigidbody>();
			prizes[i] = create_unit_test_object<ItemTypePrize>(prefab, new Dictionary<string, object>
			{
				{ "m_system_id", ItemInterface.SystemType.Prize.ToString() },
				{ "m_group_id", "Bear" },
				{ "m_item_id", colours[i] },
			});
			// Registered under the prefab's name, as Prizes/BearPink, Prizes/BearBlue and so on.
			Resources.Register("Prizes/" + prefab.name, prefab);
		}
		add_child<Collection>(collections, new Dictionary<string, object>
		{
			{ "m_machine_name", "RedBrick" },
			{ "m_prize_line_identifier", "Bear" },
			{ "m_bonus_identifier", "Bear" },
			{ "m_item_prefabs", prizes },
		});
	}

	/// <summary>
	/// The HUD manager with the original machine's HUD, its show and hide tween, its tap-here
	/// indicator and the new-menu tutorial.
	/// </summary>
	private static void build_hud()
	{
		// HUDReference is a private nested type, so it is built by reflection with its non-public
		// constructor allowed.
		Type reference_type = typeof(HUDManager).GetNestedType("HUDReference", System.Reflection.BindingFlags.NonPublic);
		object hud_reference = System.Activator.CreateInstance(reference_type, true);
		set_field(hud_reference, "m_machine_type", MachineType.First);
		set_field(hud_reference, "m_resource_id", new ResourceID("HUD/Vanilla"));
		// An array of the nested type itself, since an object[] would not fit the field.
		Array hud_references = Array.CreateInstance(reference_type, 1);
		hud_references.SetValue(hud_reference, 0);
		GameObject hud = new GameObject("HUDManager");
		hud.AddComponent<UIPlayTweenGC>();
		create_unit_test_object<HUDManager>(hud, new Dictionary<string, object>
		{
			{ "m_hud_references", hud_references },
			{ "m_tap_here_indicator_simple_resource_id", new ResourceID("HUD/TapHereIndicator") },
			{ "m_new_menu_ftue_tutorial_prompt", new TutorialPrompt { ResourceId = new ResourceID("Tutorials/NewMenu"), SaveKey = "Tutorial.NewMenu" } },
		});
	}

	/// <summary>
	/// The original machine's puzzle set, loaded when the machine starts: one board of two pieces.
	/// </summary>
	private static void build_puzzles()
	{
		GameObject board_set = new GameObject("RedBrickPuzzles");
		// RedBrick here, the loader id below and the path Puzzles/RedBrick all name this machine's
		// set.
		create_unit_test_object<PuzzleBoardSet>(board_set, new Dictionary<string, object> { { "m_identifier", "RedBrick" } });
		Type piece_type = typeof(PuzzleBoard).GetNestedType("Piece", System.Reflection.BindingFlags.NonPublic);
		string[] piece_ids = { "Left", "Right" };
		// Typed as the nested Piece type so the array fits the board's field.
		Array pieces = Array.CreateInstance(piece_type, piece_ids.Length);
		for (int i = 0; i < piece_ids.Length; i++)
		{
			GameObject piece_prefab = new GameObject("Castle" + piece_ids[i]);
			piece_prefab.AddComponent<Rigidbody>();
			create_unit_test_object<ItemTypePuzzle>(piece_prefab, new Dictionary<string, object>
			{
				{ "m_system_id", PuzzleManager.ITEM_SYSTEM_IDENTIFIER },
				{ "m_group_id", "Castle" },
				{ "m_item_id", piece_ids[i] },
			});
			// The same path goes into the piece's ResourceId below.
			Resources.Register("Puzzles/Castle/" + piece_ids[i], piece_prefab);
			object piece = System.Activator.CreateInstance(piece_type, true);
			// GetField without flags finds public fields only, so ItemId and ResourceId must be
			// public on Piece.
			piece_type.GetField("ItemId").SetValue(piece, piece_ids[i]);
			piece_type.GetField("ResourceId").SetValue(piece, new ResourceID("Puzzles/Castle/" + piece_ids[i]));
			pieces.SetValue(piece, i);
		}
		add_child<PuzzleBoard>(board_set.transform, new Dictionary<string, object>
		{
			{ "m_identifier", "Castle" },
			{ "m_display_name", "Castle" },
			{ "m_pieces", pieces },
		});
		Resources.Register("Puzzles/RedBrick", board_set);
		PuzzleManager puzzles = create_unit_test_object<PuzzleManager>(null, null);
		add_child<ResourceLoader>(puzzles, new Dictionary<string, object>
		{
			{ "m_loader_id", "RedBrick" },
			{ "m_resource_id", new ResourceID("Puzzles/RedBrick") },
		});
	}

	// The machine's coin prefabs: the field of MachineOriginal that holds each, its group and item.
	private static readonly string[][] MACHINE_COINS =
	{
		new[] { "m_default_coin_prefab", "Basic", "" },
		new[] { "m_dozer_dollar_coin_prefab", "Dollar", "" },
		new[] { "m_wall_coin_prefab", "Wall", "" },
		new[] { "m_silver_coin_prefab", "Silver", "" },
		new[] { "m_silver_burst_prefab", "SilverBurst", "" },
		new[] { "m_red_coin_prefab", "Red", "" },
		new[] { "m_blue_coin_prefab", "Blue", "" },
		new[] { "m_gift_coin_prefab", "Gift", "" },
		new[] { "m_giant_coin_prefab", "Giant", "" },
		new[] { "m_daily_quest_coin_prefab", "DailyQuest", "" },
		new[] { "m_spin_wheel_coin_prefab", "SpinWheel", "" },
		new[] { "m_scratch_off_coin_prefab", "ScratchOff", "" },
		new[] { "m_xp_15_prefab", "XP", "15" },
		new[] { "m_xp_30_prefab", "XP", "30" },
		new[] { "m_xp_50_prefab", "XP", "50" },
		new[] { "m_xp_75_prefab", "XP", "75" },
		new[] { "m_xp_100_prefab", "XP", "100" },
		new[] { "m_xp_125_prefab", "XP", "125" },
		new[] { "m_xp_150_prefab", "XP", "150" },
		new[] { "m_xp_200_prefab", "XP", "200" },
		new[] { "m_seasonal_coin_prefab", "Seasonal", "" },
		new[] { "m_timed_boost_multiplier_shake_points_prefab", "TimedBoostMultiplierShakePoints", "" },
		new[] { "m_timed_boost_multiplier_crafting_item_spawn_rate_prefab", "TimedBoostMultiplierCraftingItemSpawnRate", "" },
		new[] { "m_timed_boost_multiplier_crafting_item_rare_spawn_weight_prefab", "TimedBoostMultiplierCraftingItemRareSpawnWeight", "" },
		new[] { "m_timed_boost_bonus_mode_prefab", "TimedBoostBonusMode", "" },
		new[] { "m_instant_boost_speed_dozer_prefab", "InstantBoostSpeedDozer", "" },
		new[] { "m_instant_boost_giant_coin_shower_prefab", "InstantBoostGiantCoinShower", "" },
		new[] { "m_instant_boost_mega_push_with_coin_wave_prefab", "InstantBoostMegaPushWithCoinWave", "" },
		new[] { "m_instant_boost_jackpot_sequence_prefab", "InstantBoostJackpotSequence", "" },
	};

	/// <summary>
	/// The original machine as its scene holds it: its identifier, its coin prefabs (each a
	/// registered asset), its automatic coin dropper and plow.
	/// </summary>
	private static void build_machine()
	{
		GameObject machine = new GameObject("MachineOriginal");
		// Kept inactive until every part and field is in place. Under Unity's rules, components on
		// an inactive object do not wake until it is activated at the end.
		machine.SetActive(false);
		LevelBonus level_bonus = add_child<LevelBonus>(machine.transform, new Dictionary<string, object>
		{
			{ "m_bonus_type", LevelBonus.LevelBonusType.GiftCoin },
			{ "m_sprite_name", "GiftCoin" },
			{ "m_reward_text", "Gift Coin" },
		});
		// The gift-coin reward sits on the level bonus's own object.
		create_unit_test_object<RewardGiftCoin>(level_bonus.gameObject, null);
		Dictionary<string, object> fields = new Dictionary<string, object>
		{
			{ "m_identifier", "RedBrick" },
			{ "m_machine_type", MachineType.First },
			{ "m_has_shake_meter", true },
			{ "m_available_premium_powers", new PremiumItem[0] },
			{ "m_mini_games", new MiniGame[0] },
			{ "m_ordered_level_up_bonuses", new List<LevelBonus> { level_bonus } },
			{ "m_basic_coin_layout_data", new ItemCollectableSaveData[0] },
			{ "m_variable_layout_data_sets", new List<ItemCollectableSaveDataCollection>() },
			{ "m_renderers_machine", new Renderer[0] },
			{ "m_renderers_lights", new Renderer[0] },
			{ "m_special_coin_types", new List<Coin>() },
			{ "m_scratch_off_mini_game_resource_id", new ResourceID("MiniGames/ScratchOff") },
			{ "m_you_have_coins_ftue", new TutorialPrompt { ResourceId = new ResourceID("Tutorials/YouHaveCoins"), SaveKey = "Tutorial.YouHaveCoins" } },
		};
		foreach (string[] coin in MACHINE_COINS)
		{
			// The prefab is named group plus item, such as XP15, and registered as Coins/XP15. The
			// XP entries differ only by item, which keeps each name distinct.
			GameObject prefab = new GameObject(coin[1] + coin[2]);
			prefab.AddComponent<Rigidbody>();
			// Each coin goes into the machine's fields under the field name of its entry.
			fields[coin[0]] = create_unit_test_object<Coin>(prefab, new Dictionary<string, object>
			{
				{ "m_system_id", ItemInterface.SystemType.Coin.ToString() },
				{ "m_group_id", coin[1] },
				{ "m_item_id", coin[2] },
			});
			Resources.Register("Coins/" + prefab.name, prefab);
		}
		create_unit_test_object<MachineOriginal>(machine, fields);
		add_child<AutoCoinDropper>(machine.transform);
		add_child<Plow>(machine.transform);
		add_child<CoinDropButton>(machine.transform);
		add_child<FloorFriction>(machine.transform);
		add_child<CoinFriction>(machine.transform);
		// Loads the same scratch-off resource that the machine names in
		// m_scratch_off_mini_game_resource_id.
		add_child<ResourceLoader>(machine.transform, new Dictionary<string, object> { { "m_resource_id", new ResourceID("MiniGames/ScratchOff") } });
		machine.SetActive(true);
	}

	private static T add_child<T>(Component parent, Dictionary<string, object> fields = null) where T : Component
	{
		// The child is named after its component type and parented to the component's object.
		GameObject child = new GameObject(typeof(T).Name);
		child.transform.SetParent(parent.transform);
		return create_unit_test_object<T>(child, fields);
	}

	/// <summary>
	/// A serialized field the scene would have set, on an object already built.
	/// </summary>
	private static void set_field(object target, string name, object value)
	{
		// Private fields of a base class are found only on that class, hence the walk up the
		// chain. A name no class in the chain declares is ignored without error, so a renamed
		// field leaves the value unset.
		for (Type type = target.GetType(); type != null; type = type.BaseType)
		{
			// Only non-public instance fields are searched, so a public field of that name is not
			// found.
			System.Reflection.FieldInfo field = type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			if (field != null)
			{
				field.SetValue(target, value);
				return;
			}
		}
	}
}
