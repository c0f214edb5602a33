/*
 * Keeps one HUD instance per running machine. When a machine starts, the first serialized
 * reference with a matching machine type is created under this object and becomes the target of
 * the visibility tween, and on shutdown that HUD is destroyed. Hide and show requests are counted
 * so several callers can share the HUD. Nine one-time premium rewards, one per button, are tracked
 * as named bools in NamedValueRegistry. These are loaded from inverted "collected" save keys in
 * init and written back by save(), which runs before each game save and after each reward click.
 * Awake must run before init.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Has references to all the HUD layouts in a game.
/// </summary>
public class HUDManager : MonoBehaviourSingleton<HUDManager>
{
	// Ftue save keys
	private const string FTUE_PREMIUM_MENU_BUTTON_COLLECTED_SAVE_KEY = "FTUEPremiumMenuButonCollected";
	/// <summary>
	/// Each key holds the inverse of its matching availability flag. True means the reward was
	/// collected, and a missing key loads as false, so the reward starts available.
	/// </summary>
	private const string FTUE_PREMIUM_FREECOINS_BUTTON_COLLECTED_SAVE_KEY = "FTUEPremiumFreeCoinsButonCollected";
	private const string FTUE_PREMIUM_SPINWHEEL_BUTTON_COLLECTED_SAVE_KEY = "FTUEPremiumSpinWheelButonCollected";
	private const string FTUE_PREMIUM_CHIPDOZER_BUTTON_COLLECTED_SAVE_KEY = "FTUEPremiumChipDozerButonCollected";
	private const string FTUE_PREMIUM_PRIZESPUZZLES_BUTTON_COLLECTED_SAVE_KEY = "FTUEPremiumPrizesPuzzlesButonCollected";
	private const string FTUE_PREMIUM_FREEPREMIUM_BUTTON_COLLECTED_SAVE_KEY = "FTUEPremiumFreePremiumButonCollected";
	private const string FTUE_PREMIUM_SHOP_BUTTON_COLLECTED_SAVE_KEY = "FTUEPremiumShopButonCollected";
	private const string FTUE_PREMIUM_BOOSTS_BUTTON_COLLECTED_SAVE_KEY = "FTUEPremiumBoostsButonCollected";
	private const string FTUE_PREMIUM_DAILY_QUEST_BUTTON_COLLECTED_SAVE_KEY = "FTUEPremiumDailyQuestButonCollected";
	/// <summary>
	/// HUDVanilla subscribes to this to destroy its layout and load it again after a zero-delay
	/// wait.
	/// </summary>
	public static event Action on_menu_screen_changed_event;
	#region Legacy
	/// <summary>
	/// Inspector pairing of a machine type with the resource that is created as that machine's HUD.
	/// </summary>
	[Serializable]
	private class HUDReference
	{
		[SerializeField] private MachineType m_machine_type;
		[SerializeField] private ResourceID m_resource_id;

		public MachineType MachineType
		{
			get{return m_machine_type;}
		}

		public ResourceID ResourceID
		{
			get{return m_resource_id;}
		}
	}

	/// <summary>
	/// Searched in order, so with duplicate machine types only the first entry counts, and a
	/// machine type with no entry gets no HUD.
	/// </summary>
	[SerializeField] private HUDReference[] m_hud_references;
	#endregion

	/// <summary>
	/// Set by each machine startup that finds a reference; once shutdown destroys it, Unity makes
	/// it compare equal to null.
	/// </summary>
	public GameObject CurrentHUD
	{
		get{return m_current_hud;}
	}

	// Used to help the player discover the new HUD layout with additional premium
	public bool TapHereHidden
	{
		// Reads false until on_post_machine_set_listener has found the indicator, and the setter
		// does nothing until then.
		get{return m_tap_here_indicator_simple ? m_tap_here_indicator_simple.TapHereHidden : false;}
		set
		{
			if (m_tap_here_indicator_simple != null)
			{
				m_tap_here_indicator_simple.TapHereHidden = value;
			}
		}
	}

	/// <summary>
	/// True until TutorialManager records the prompt as shown; init records it for new players, so
	/// for them this is false from the start.
	/// </summary>
	public bool ShouldNewMenuTutorialBeShown
	{
		get
		{
			return !MonoBehaviourSingleton<TutorialManager>.Instance.get_has_been_shown(m_new_menu_ftue_tutorial_prompt);
		}
	}

	/// <summary>
	/// All nine flag properties share this pattern. The first set registers a named bool under a
	/// HUDMenu name in NamedValueRegistry.Root, later sets change that value, and the getter reads
	/// it. So no getter or save() may run before update_ftue_premium_values has set every flag
	/// once.
	/// </summary>
	public bool IsHUDMenuFTUEPremiumAvailable
	{
		get 
		{ 
			return m_hud_menu_ftue_premium_available.Value; 
		}
			
		set 
		{
			if (m_hud_menu_ftue_premium_available == null)
			{
				m_hud_menu_ftue_premium_available = NamedValueRegistry.Root.set_bool("HUDMenu.IsHUDMenuFTUEPremiumAvailable", value);
				return;
			}
			
			m_hud_menu_ftue_premium_available.Value = value;
		}
	}
	public bool IsFreeCoinsFTUEPremiumAvailable
	{
		get
		{			
			return m_free_coins_ftue_premium_available.Value; 
		}
		set 
		{
			if (m_free_coins_ftue_premium_available == null)
			{
				m_free_coins_ftue_premium_available = NamedValueRegistry.Root.set_bool("HUDMenu.IsFreeCoinsFTUEPremiumAvailable", value);
				return;
			}
			
			m_free_coins_ftue_premium_available.Value = value;
		}
	}
	public bool IsChipDozerFTUEPremiumAvailable
	{
		get
		{			
			return m_chip_dozer_ftue_premium_available.Value; 
		}
		set 
		{
			if (m_chip_dozer_ftue_premium_available == null)
			{
				m_chip_dozer_ftue_premium_available = NamedValueRegistry.Root.set_bool("HUDMenu.IsChipDozerFTUEPremiumAvailable", value);
				return;
			}
			
			m_chip_dozer_ftue_premium_available.Value = value;
		}
	}
	public bool IsSpinWheelFTUEPremiumAvailable
	{
		get
		{
			return m_spin_wheel_ftue_premium_available.Value;
		}
		set 
		{
			if (m_spin_wheel_ftue_premium_available == null)
			{
				m_spin_wheel_ftue_premium_available = NamedValueRegistry.Root.set_bool("HUDMenu.IsSpinWheelFTUEPremiumAvailable", value);
				return;
			}
			
			m_spin_wheel_ftue_premium_available.Value = value;
		}
	}
	public bool IsPrizesPuzzlesFTUEPremiumAvailable
	{
		get
		{			
			return m_prizes_ftue_premium_available.Value; 
		}
		set 
		{
			if (m_prizes_ftue_premium_available == null)
			{
				m_prizes_ftue_premium_available = NamedValueRegistry.Root.set_bool("HUDMenu.IsPrizesFTUEPremiumAvailable", value);
				return;
			}
			
			m_prizes_ftue_premium_available.Value = value;
		}
	}
	public bool IsShopFTUEPremiumAvailable
	{
		get
		{			
			return m_shop_ftue_premium_available.Value; 
		}
		set 
		{
			if (m_shop_ftue_premium_available == null)
			{
				m_shop_ftue_premium_available = NamedValueRegistry.Root.set_bool("HUDMenu.IsShopFTUEPremiumAvailable", value);
				return;
			}
			
			m_shop_ftue_premium_available.Value = value;
		}
	}
	public bool IsFreePremiumFTUEPremiumAvailable
	{
		get
		{			
			return m_free_premium_ftue_premium_available.Value; 
		}
		set 
		{
			if (m_free_premium_ftue_premium_available == null)
			{
				m_free_premium_ftue_premium_available = NamedValueRegistry.Root.set_bool("HUDMenu.IsFreePremiumFTUEPremiumAvailable", value);
				return;
			}
			
			m_free_premium_ftue_premium_available.Value = value;
		}
	}
	public bool IsBoostsFTUEPremiumAvailable
	{
		get
		{
			return m_boosts_ftue_premium_available.Value; 
		}
		set 
		{
			if (m_boosts_ftue_premium_available == null)
			{
				m_boosts_ftue_premium_available = NamedValueRegistry.Root.set_bool("HUDMenu.IsBoostsFTUEPremiumAvailable", value);
				return;
			}
			
			m_boosts_ftue_premium_available.Value = value;
		}
	}
	public bool IsDailyQuestFTUEPremiumAvailable
	{
		get
		{			
			return m_daily_quest_ftue_premium_available.Value; 
		}
		set 
		{
			if (m_daily_quest_ftue_premium_available == null)
			{
				m_daily_quest_ftue_premium_available = NamedValueRegistry.Root.set_bool("HUDMenu.IsDailyQuestFTUEPremiumAvailable", value);
				return;
			}
			
			m_daily_quest_ftue_premium_available.Value = value;
		}
	}

	private bool get_ftue_premium_collected(string save_key)
	{
		return SaveSystemHelper.load_bool(save_key, false);
	}
	
	/// <summary>
	/// Writes each flag's inverse to its collected key, so a value changed in the registry outside
	/// this class is persisted on the next save.
	/// </summary>
	private void save()
	{
		SaveSystemHelper.save_bool(FTUE_PREMIUM_MENU_BUTTON_COLLECTED_SAVE_KEY, !IsHUDMenuFTUEPremiumAvailable);
		SaveSystemHelper.save_bool(FTUE_PREMIUM_FREECOINS_BUTTON_COLLECTED_SAVE_KEY, !IsFreeCoinsFTUEPremiumAvailable);
		SaveSystemHelper.save_bool(FTUE_PREMIUM_SPINWHEEL_BUTTON_COLLECTED_SAVE_KEY, !IsSpinWheelFTUEPremiumAvailable);
		SaveSystemHelper.save_bool(FTUE_PREMIUM_CHIPDOZER_BUTTON_COLLECTED_SAVE_KEY, !IsChipDozerFTUEPremiumAvailable);
		SaveSystemHelper.save_bool(FTUE_PREMIUM_PRIZESPUZZLES_BUTTON_COLLECTED_SAVE_KEY, !IsPrizesPuzzlesFTUEPremiumAvailable);
		SaveSystemHelper.save_bool(FTUE_PREMIUM_FREEPREMIUM_BUTTON_COLLECTED_SAVE_KEY, !IsFreePremiumFTUEPremiumAvailable);
		SaveSystemHelper.save_bool(FTUE_PREMIUM_SHOP_BUTTON_COLLECTED_SAVE_KEY, !IsShopFTUEPremiumAvailable);
		SaveSystemHelper.save_bool(FTUE_PREMIUM_BOOSTS_BUTTON_COLLECTED_SAVE_KEY, !IsBoostsFTUEPremiumAvailable);
		SaveSystemHelper.save_bool(FTUE_PREMIUM_DAILY_QUEST_BUTTON_COLLECTED_SAVE_KEY, !IsDailyQuestFTUEPremiumAvailable);
	}
	
	private void on_before_save_listener()
	{
		save();
	}

	/// <summary>
	/// Loads every flag by inverting its collected key. The spin wheel and chip dozer rewards are
	/// also gated by level: below the threshold the key is saved as collected and the flag cleared,
	/// so reaching the level later still gives no reward. Example: a player loaded at level 24 gets
	/// the chip dozer key written true, and at level 30 that key still reads true, so the flag
	/// stays false.
	/// </summary>
	private void update_ftue_premium_values()
	{
		IsHUDMenuFTUEPremiumAvailable = !get_ftue_premium_collected(FTUE_PREMIUM_MENU_BUTTON_COLLECTED_SAVE_KEY);
		IsFreeCoinsFTUEPremiumAvailable = !get_ftue_premium_collected(FTUE_PREMIUM_FREECOINS_BUTTON_COLLECTED_SAVE_KEY);
		IsPrizesPuzzlesFTUEPremiumAvailable = !get_ftue_premium_collected(FTUE_PREMIUM_PRIZESPUZZLES_BUTTON_COLLECTED_SAVE_KEY);
		
		// The spin wheel threshold comes from an AB variable, while the chip dozer check below
		// uses the fixed level 25.
		if (MonoBehaviourSingleton<Progression>.Instance.CurrentLevel < ABVariables.SPIN_WHEEL_UNLOCK_LEVEL.Value)
		{
			SaveSystemHelper.save_bool(FTUE_PREMIUM_SPINWHEEL_BUTTON_COLLECTED_SAVE_KEY, true);
			IsSpinWheelFTUEPremiumAvailable = false;
		}
		else
		{
			IsSpinWheelFTUEPremiumAvailable = !get_ftue_premium_collected(FTUE_PREMIUM_SPINWHEEL_BUTTON_COLLECTED_SAVE_KEY);
		}
		
		IsFreePremiumFTUEPremiumAvailable = !get_ftue_premium_collected(FTUE_PREMIUM_FREEPREMIUM_BUTTON_COLLECTED_SAVE_KEY);
		IsShopFTUEPremiumAvailable = !get_ftue_premium_collected(FTUE_PREMIUM_SHOP_BUTTON_COLLECTED_SAVE_KEY);
		IsBoostsFTUEPremiumAvailable = !get_ftue_premium_collected(FTUE_PREMIUM_BOOSTS_BUTTON_COLLECTED_SAVE_KEY);
		IsDailyQuestFTUEPremiumAvailable = !get_ftue_premium_collected(FTUE_PREMIUM_DAILY_QUEST_BUTTON_COLLECTED_SAVE_KEY);
		
		if (MonoBehaviourSingleton<Progression>.Instance.CurrentLevel < 25)
		{
			SaveSystemHelper.save_bool(FTUE_PREMIUM_CHIPDOZER_BUTTON_COLLECTED_SAVE_KEY, true);
			IsChipDozerFTUEPremiumAvailable = false;
		}
		else
		{
			IsChipDozerFTUEPremiumAvailable = !get_ftue_premium_collected(FTUE_PREMIUM_CHIPDOZER_BUTTON_COLLECTED_SAVE_KEY);			
		} 
	}
	
	/// <summary>
	/// Order matters. Handlers are subscribed first, then keys are forced to collected where the
	/// player or platform requires it, then flags are loaded from those keys. Only after that is
	/// the save hook added and the current machine handled, so save() never meets an unset flag.
	/// Awake must have run first, since building the HUD uses the cached transform and tween
	/// component.
	/// </summary>
	public void init()
	{
		StopwatchHelper.Start(string.Empty);
		Machine.on_machine_startup_event += on_machine_startup_listener;
		Machine.on_machine_shutdown_event += on_machine_shutdown_listener;
		Menus.on_after_screen_change_event += on_after_screen_change_listener;
		MachineProxy.on_post_machine_set_event += on_post_machine_set_listener;

		// Buttons reach the reward handler through this name, passing a FTUEPremiumType value as
		// the index.
		DefaultCallbackRegistry.Instance.register_callback("HUD.on_ftue_premium_button_clicked", on_ftue_premium_button_clicked_listener);	
		
		// A new player has these keys written as collected, so they never get these rewards and
		// the new menu prompt counts as already shown.
		if (StateScript.IsNewPlayer)
		{
			MonoBehaviourSingleton<TutorialManager>.Instance.set_has_been_shown(m_new_menu_ftue_tutorial_prompt, true);
			SaveSystemHelper.save_bool(FTUE_PREMIUM_CHIPDOZER_BUTTON_COLLECTED_SAVE_KEY, true);
			SaveSystemHelper.save_bool(FTUE_PREMIUM_MENU_BUTTON_COLLECTED_SAVE_KEY, true);
			SaveSystemHelper.save_bool(FTUE_PREMIUM_FREECOINS_BUTTON_COLLECTED_SAVE_KEY, true);
			SaveSystemHelper.save_bool(FTUE_PREMIUM_PRIZESPUZZLES_BUTTON_COLLECTED_SAVE_KEY, true);
			SaveSystemHelper.save_bool(FTUE_PREMIUM_SPINWHEEL_BUTTON_COLLECTED_SAVE_KEY, true);
		}
		
		// This is a brand new game start,  re-skinned game starts, or other non-spin wheel games
		if (StateScript.IsNewPlayer || !Platforms.IsHaunted)
		{
			// These four are written as collected for new players and, outside the Haunted
			// platform, for every player.
			SaveSystemHelper.save_bool(FTUE_PREMIUM_FREEPREMIUM_BUTTON_COLLECTED_SAVE_KEY, true);
			SaveSystemHelper.save_bool(FTUE_PREMIUM_SHOP_BUTTON_COLLECTED_SAVE_KEY, true);
			SaveSystemHelper.save_bool(FTUE_PREMIUM_BOOSTS_BUTTON_COLLECTED_SAVE_KEY, true);
			SaveSystemHelper.save_bool(FTUE_PREMIUM_DAILY_QUEST_BUTTON_COLLECTED_SAVE_KEY, true);
		}
		
		update_ftue_premium_values();

		Main.on_before_save_event += on_before_save_listener;
		// Runs both machine handlers directly for the machine current at init, building its HUD
		// and loading the indicator without waiting for the next event.
		on_machine_startup_listener(MachineProxy.CurrentMachine);
		on_post_machine_set_listener(MachineProxy.CurrentMachine);	

		StopwatchHelper.Stop(string.Empty);
	}
		
	// this is being called on the welcome screen via a button press
	public void show_new_menu_tutorial()
	{
		if (m_new_menu_ftue_tutorial_prompt != null)
		{
			MonoBehaviourSingleton<TutorialManager>.Instance.add_tutorial(m_new_menu_ftue_tutorial_prompt, null);
			MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial(m_new_menu_ftue_tutorial_prompt);
		}
	}
	
	/// <summary>
	/// Hide requests are counted, and the HUD is shown again only when every hide_hud call has been
	/// matched. Example: two hides and one show leave the count at 1 and the HUD hidden; a second
	/// show brings it to 0 and plays the tween back. Extra shows clamp the count at 0.
	/// </summary>
	public void show_hud()
	{
		m_hide_hud_requests--;
		if (m_hide_hud_requests <= 0)
		{
			m_hide_hud_requests = 0;
			m_hud_visibility_controller.Play(false);
		}
	}
	
	public void hide_hud()
	{
		m_hide_hud_requests++;
		// Plays the hide tween on every request, even when the HUD is already hidden.
		m_hud_visibility_controller.Play(true);
	}

	private void on_machine_startup_listener(Machine machine)
	{
		// With no matching reference, no HUD is created and m_current_hud keeps its previous
		// value.
		HUDReference hud_reference = m_hud_references.FirstOrDefault(x => x.MachineType == machine.MachineType);
		if (hud_reference == null)
		{
			return;
		}
		
		m_current_hud = MonoBehaviourSingleton<ResourceManager>.Instance.create(hud_reference.ResourceID, m_transform, true);
		// Points the visibility tween at the new HUD so hide_hud and show_hud act on it.
		m_hud_visibility_controller.tweenTarget = m_current_hud;
	}

	/// <summary>
	/// Values are the indices buttons pass to the click handler, 0 for the menu button through 8
	/// for daily quest. This order differs from that of the save keys, so existing numbers must not
	/// change.
	/// </summary>
	private enum FTUEPremiumType 
	{
		HUDMenuButton = 0,
		FreeCoins,
		SpinWheel,
		ChipDozer,
		PrizesPuzzles,
		Shop,
		FreePremium,
		Boosts,
		DailyQuest
	};

	/// <summary>
	/// Each reward pays out once: an available flag is cleared and one premium currency unit is
	/// granted with the type name as the reason, shown as a flyoff from the clicked object's
	/// position. An index with no case, or a flag already cleared, grants nothing, but save() still
	/// runs.
	/// </summary>
	private void on_ftue_premium_button_clicked_listener(int index, GameObject startObject)
	{
		bool spawnPremium = false;
		FTUEPremiumType ftueType = (FTUEPremiumType)index;
		switch (ftueType)
		{
		case FTUEPremiumType.HUDMenuButton:
			if (IsHUDMenuFTUEPremiumAvailable)
			{
				IsHUDMenuFTUEPremiumAvailable = false;
				spawnPremium = true;
			}
			break;
		case FTUEPremiumType.FreeCoins:
			if (IsFreeCoinsFTUEPremiumAvailable)
			{
				IsFreeCoinsFTUEPremiumAvailable = false;
				spawnPremium = true;
			}
			break;
		case FTUEPremiumType.SpinWheel:
			if (IsSpinWheelFTUEPremiumAvailable)
			{
				IsSpinWheelFTUEPremiumAvailable = false;
				spawnPremium = true;
			}
			break;
		case FTUEPremiumType.ChipDozer:
			if (IsChipDozerFTUEPremiumAvailable)
			{
				IsChipDozerFTUEPremiumAvailable = false;
				spawnPremium = true;
			}
			break;
		case FTUEPremiumType.PrizesPuzzles:
			if (IsPrizesPuzzlesFTUEPremiumAvailable)
			{
				IsPrizesPuzzlesFTUEPremiumAvailable = false;
				spawnPremium = true;
			}
			break;
		case FTUEPremiumType.Shop:
			if (IsShopFTUEPremiumAvailable)
			{
				IsShopFTUEPremiumAvailable = false;
				spawnPremium = true;
			}
			break;
		case FTUEPremiumType.FreePremium:
			if (IsFreePremiumFTUEPremiumAvailable)
			{
				IsFreePremiumFTUEPremiumAvailable = false;
				spawnPremium = true;
			}
			break;
		case FTUEPremiumType.Boosts:
			if (IsBoostsFTUEPremiumAvailable)
			{
				IsBoostsFTUEPremiumAvailable = false;
				spawnPremium = true;
			}
			break;
		case FTUEPremiumType.DailyQuest:
			if (IsDailyQuestFTUEPremiumAvailable)
			{
				IsDailyQuestFTUEPremiumAvailable = false;
				spawnPremium = true;
			}
			break;
		}
		
		if (spawnPremium)
		{
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PremiumCurrency, 1, PlayerResourceChangeType.FreePremiumFTUE, ftueType.ToString() ,null);
			MonoBehaviourSingleton<FlyoffManager>.Instance.show_main_screen_premium_flyoff(1, startObject.transform.position);
		}
		save();
	}
	
	private void on_machine_shutdown_listener(Machine machine)
	{
		// Unloads the indicator resource before destroying the machine's HUD;
		// on_post_machine_set_listener loads it again for the next machine.
		ResourceLoader loader = ResourceLoader.get_loader_from_id(m_tap_here_indicator_simple_resource_id);
		if (loader != null)
		{
			loader.unload();
		}

		Destroy(m_current_hud);
	}
	
	private void on_after_screen_change_listener(ScreenType old_screen, ScreenType new_screen, bool screen_change_was_forced)
	{
		// Main and Welcome put this object and its children on one layer, and every other screen
		// puts them on another.
		if (new_screen != ScreenType.Main && new_screen != ScreenType.Welcome)
		{
			NGUITools.SetLayer(this.gameObject, 14);
		}
		else
		{
			NGUITools.SetLayer(this.gameObject, 9);
		}
	}
	
	private void on_post_machine_set_listener(Machine machine)
	{
		// Bonus buttons load for every machine, even when the indicator resource is missing or
		// fails to load and the method ends early.
		MonoBehaviourSingleton<BonusItemSlideInButtonsManager>.Instance.load_bonus_buttons();

		// New HUD setup
		ResourceLoader loader = ResourceLoader.get_loader_from_id(m_tap_here_indicator_simple_resource_id);
		if (loader == null)
		{
			return;
		}

		GameObject temp = loader.load();
		if (temp == null)
		{
			return;
		}
		
		m_tap_here_indicator_simple = ResourceLoader.get_loader_from_id(m_tap_here_indicator_simple_resource_id).load().GetComponent<TapHereIndicatorAnimated>();
			
		// If the loaded object has no TapHereIndicatorAnimated, the field is null and this set
		// does nothing.
		TapHereHidden = false;
	}

	private void Awake()
	{
		// Registers the singleton and caches the transform and the tween component that init,
		// show_hud and hide_hud rely on.
		MonoBehaviourSingleton<HUDManager>.Instance = this;
		
		m_transform = transform;
		
		m_hud_visibility_controller = GetComponent<UIPlayTweenGC>();
	}
	
	[SerializeField] private ResourceID m_tap_here_indicator_simple_resource_id = null;

	[SerializeField] private TutorialPrompt m_new_menu_ftue_tutorial_prompt = null;

	private Transform m_transform;
	private GameObject m_current_hud;

	private UIPlayTweenGC m_hud_visibility_controller;
	
	// Multi-request system
	private int m_hide_hud_requests;
		
	// Free Premium FTUE data
	// We use NamedValueBool's so that the sidekick can change the value in a remote session
	private NamedValueBool m_hud_menu_ftue_premium_available;
	private NamedValueBool m_free_coins_ftue_premium_available;
	private NamedValueBool m_chip_dozer_ftue_premium_available;
	private NamedValueBool m_spin_wheel_ftue_premium_available;
	private NamedValueBool m_prizes_ftue_premium_available;
	private NamedValueBool m_shop_ftue_premium_available;
	private NamedValueBool m_free_premium_ftue_premium_available;
	private NamedValueBool m_boosts_ftue_premium_available;
	private NamedValueBool m_daily_quest_ftue_premium_available;
	
	// This is the comet looking thing that draws your attention to UI elements
	private TapHereIndicatorAnimated m_tap_here_indicator_simple;

}
