/*
 * Runs a welcome-back dialog that features one content panel, chosen by save flags and A/B
 * priority values, beside help, close, purchase and video buttons. Start registers named values,
 * button callbacks and events. initialize_and_reset_dialog then records the live instance
 * statically, starts a loading timer, picks the prize line and panel, and launches coin flyoffs;
 * it runs again on resume into a new session. Until the loading timer fires, close (unless
 * forced), purchase and video buttons do nothing. OnDestroy spawns pending prizes, clears static
 * state, unpauses the machine and returns to the main screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogWelcomeBack : MonoBehaviour
{
	public static bool IsDisplayed
	{
		// True only between initialize_and_reset_dialog and OnDestroy, the span in which s_dialog
		// holds the live instance.
		get { return (s_dialog != null); }
	}

	/// <summary>
	/// Members are stored as ints in the WelcomeBack.ActiveItem named value and cast back on read.
	/// TJOfferWall is pinned to 7, and the members after it follow from that value.
	/// </summary>
	public enum ActiveItem
	{
		Invalid = 0,
		SeasonalContent,
		NewPrizelineContent,
		SpecialPacks,
		FortuneWheelVideo,
		AddCoinsVideo,
		TJOfferWall = 7,
        ISOfferWall,
		NewMenu,
        CraftingSystem
	}

	/// <summary>
	/// Save flag that limits the first-run NewMenu panel to one showing; new_player_init sets it in
	/// advance for new players.
	/// </summary>
	private const string WELCOME_BACK_HAS_SHOWN_NEW_MENU_SAVE_KEY = "WelcomeBack.HasShownNewMenu";
	public const string WELCOME_BACK_HAS_SHOWN_CRAFTING_INFO_SAVE_KEY = "WelcomeBack.HasShownCraftingInfo";

	public static Action<string, ActiveItem> on_welcome_back_displayed_event;

	public static ActiveItem ActiveContentItem
	{
		get
		{
			if (s_dialog != null)
			{
				// Returns Invalid whenever no dialog instance is live, and the registry value
				// otherwise.
				return (ActiveItem)s_dialog.m_active_item.Value;
			}

			return ActiveItem.Invalid;
		}
	}

	public static bool DisableBackButton
	{
		get { return !s_loading_time_complete; }
	}

	[SerializeField] private ResourceID m_flyoff_primary_currency_reward;
	[SerializeField] private WidgetPlayerResource m_widget_primary_currency_new_hud;
	[SerializeField] private UITweener[] m_show_help_tweens;
	[SerializeField] private UITweener m_enable_close_tween;
	[SerializeField] private GameObject m_loading_spin;
	[SerializeField] private Transform m_fly_off_start_position;
	[SerializeField] private float m_help_auto_close_time = 30f;
	[SerializeField] private float m_loading_wait_seconds = 5f;
	[SerializeField] private UILabel m_prize_line_name_ui_label;
	[SerializeField] private UILabel m_prize_line_description_ui_label;

	private NamedValueInt m_active_item;
	private Timer m_auto_close_help_timer;
	private Timer m_loading_timer;
	private bool m_display_help;
	private Collection m_new_prize_line;
	/// <summary>
	/// Fallback of 20 until Start replaces it with the A/B value. The same amount is published as a
	/// named value and granted when the video completes.
	/// </summary>
	private int m_add_coins_video_reward_amt = 20;
	private static DialogWelcomeBack s_dialog;
	/// <summary>
	/// Starts true so no gate applies before a dialog opens. Each reset sets it false, and the
	/// loading timer or OnDestroy sets it back to true.
	/// </summary>
	private static bool s_loading_time_complete = true;

	 /// <summary>
	 /// Compiled only when DEBUG or UNITY_EDITOR is defined; writes the result of get_next on the
	 /// current item back into the stored panel value.
	 /// </summary>
	 [System.Diagnostics.Conditional("DEBUG"),
	 System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void debug_go_to_next_content_item()
	{
		if (s_dialog != null)
		{
			s_dialog.m_active_item.Value = (int)(ActiveContentItem.get_next(true));
		}
	}

	void Start()
	{
		//Init Variables
		m_active_item = NamedValueRegistry.Root.set_int("WelcomeBack.ActiveItem", (int)ActiveItem.TJOfferWall);
		m_add_coins_video_reward_amt = ABVariables.WELCOME_BACK_ADD_COINS_VIDEO_REWARD_AMT.Value;
		NamedValueRegistry.Root.set_int("WelcomeBack.AddCoinsIncentiveAmount", m_add_coins_video_reward_amt);
		// IsAtMaxRegen is true only when no regen coins are pending and the player's primary
		// currency is at or above the regen limit.
		NamedValueRegistry.Root.set_bool("WelcomeBack.IsAtMaxRegen",
			MonoBehaviourSingleton<RegenManagerUI>.Instance.CoinRegenAmount == 0 &&
			!(MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrimaryCurrency) < MonoBehaviourSingleton<RegenManager>.Instance.RegenLimit));

		//callback registrations
		DefaultCallbackRegistry.Instance.register_callback("WelcomeBack.on_help_button_click", on_help_button_click_listener);
		DefaultCallbackRegistry.Instance.register_callback("WelcomeBack.on_close_click", on_close_click_listener);
		DefaultCallbackRegistry.Instance.register_callback("WelcomeBack.on_add_coins_watch_video", on_add_coins_watch_video_listener);
		DefaultCallbackRegistry.Instance.register_callback("WelcomeBack.on_purchase_offer_pack_listener", on_purchase_offer_pack_listener);
		DefaultCallbackRegistry.Instance.register_callback("WelcomeBack.on_spin_wheel_video", on_spin_wheel_video_listener);

		// Both static subscriptions are removed in OnDestroy.
		IncentiveRewardAddCoinsVideo.on_video_complete_event += on_add_coins_video_complete_listener;
		SessionManager.OnApplicationResumeEvent += on_application_resume_listener;

		m_auto_close_help_timer = new Timer();
		m_loading_timer = new Timer();
		initialize_and_reset_dialog();
		// The event fires after the reset, so listeners receive the dialog's name and the panel
		// that was just chosen.
		if (on_welcome_back_displayed_event != null)
		{
			DialogBase base_dialog = gameObject.GetComponent< DialogBase >();
			on_welcome_back_displayed_event(base_dialog.Name, ActiveContentItem);
		}
	}

	//Called per start of when the dialog reopens
	private void initialize_and_reset_dialog()
	{
		// The order matters: the prize line is found before the priority pass, which reads
		// m_new_prize_line when weighing NewPrizelineContent.
		s_dialog = this;
		s_loading_time_complete = false;
		// Each reset restarts the loading gate; on_loading_timer_expired lifts it after
		// m_loading_wait_seconds (5 by default).
		m_loading_timer.init_one_shot_timer(m_loading_wait_seconds, on_loading_timer_expired);
		set_new_prize_line_object();
		set_active_item_by_priority();
		launch_flyoffs();
	}

	private void on_application_resume_listener(bool is_new_session)
	{
		if (is_new_session)
		{
			initialize_and_reset_dialog();
		}
	}

	void OnDestroy()
	{
		// Prizes are spawned as the dialog closes. The prize line is handled before
		// m_new_prize_line is cleared, because it needs that reference.
		try_to_spawn_seasonal_prize();
		try_to_spawn_new_prizeline();
		// Static state is restored, so a closed dialog leaves no button gate behind and
		// IsDisplayed returns false.
		s_loading_time_complete = true;

		m_new_prize_line = null;
		s_dialog = null;

		MachineProxy.CurrentMachine.pause(false, false,"WelcomeBack");
		SessionManager.OnApplicationResumeEvent -= on_application_resume_listener;
		IncentiveRewardAddCoinsVideo.on_video_complete_event -= on_add_coins_video_complete_listener;

		Menus.set_screen(ScreenType.Main, false);
	}

	//Public
	public static void new_player_init()
	{
		StopwatchHelper.Start();
		if (StateScript.IsNewPlayer)
		{
			SaveSystemHelper.save_bool(WELCOME_BACK_HAS_SHOWN_NEW_MENU_SAVE_KEY, true);
		}
		StopwatchHelper.Stop();
	}

	private void set_active_item_by_priority()
	{
		ActiveItem active_item = ActiveItem.Invalid;
		int lowest_priority = int.MaxValue;

		//New Player FTUE - Show three icons
		bool showed_new_menu = SaveSystemHelper.load_bool(WELCOME_BACK_HAS_SHOWN_NEW_MENU_SAVE_KEY, false);
		// The first-run and crafting panels bypass the priority pass. Each is marked shown at
		// once, so it appears only one time.
		if (!showed_new_menu)
		{
			m_active_item.Value = (int)ActiveItem.NewMenu;
			SaveSystemHelper.save_bool(WELCOME_BACK_HAS_SHOWN_NEW_MENU_SAVE_KEY, true);
			return;
		}

		bool showed_crafting_info = SaveSystemHelper.load_bool(WELCOME_BACK_HAS_SHOWN_CRAFTING_INFO_SAVE_KEY, false);
		if (!showed_crafting_info && MonoBehaviourSingleton<CraftingManager>.Instance.IsUnlocked)
		{
			m_active_item.Value = (int)ActiveItem.CraftingSystem;
			SaveSystemHelper.save_bool(WELCOME_BACK_HAS_SHOWN_CRAFTING_INFO_SAVE_KEY, true);
			SaveSystemHelper.save_bool("Crafting.Screen.FTUE.Shown", true);
			return;
		}

		// Check to see if the panel should be swapped out with Seasonal Content
		int priority = ABVariables.WELCOME_BACK_PRIORITY_SEASONAL_CONTENT.Value;
		if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.ShowSeasonalContentWelcomeBackImage && priority < lowest_priority && priority > -1)
		{
			lowest_priority = priority;
			active_item = ActiveItem.SeasonalContent;
		}

		// Check to see if the panel should be swapped out with New Prizeline
		priority = ABVariables.WELCOME_BACK_PRIORITY_NEW_PRIZE_CONTENT.Value;
		if (MonoBehaviourSingleton<CollectionsManagerUI>.Instance.IsNewPrizeLineAvailable && 
		    priority < lowest_priority && m_new_prize_line != null && m_new_prize_line.IsAvailable && priority > -1)
		{
			lowest_priority = priority;
			active_item = ActiveItem.NewPrizelineContent;
		}

		// Check to see if the panel should be swapped out with Special Packs
		priority = ABVariables.WELCOME_BACK_PRIORITY_SPECIAL_PACKS.Value;
		if (MonoBehaviourSingleton<ShopManager>.Instance.IsOfferPackAvailable && priority < lowest_priority && priority > -1)
		{
			lowest_priority = priority;
			active_item = ActiveItem.SpecialPacks;
		}

		// Check to see if the panel should be swapped out with Fortune Wheel Video
		priority = ABVariables.WELCOME_BACK_PRIORITY_SPIN_WHEEL_VIDEO.Value;
		if (MonoBehaviourSingleton<SpinWheelManager>.Instance.IsUnlocked && !MonoBehaviourSingleton<SpinWheelManager>.Instance.VideoLimitExceeded &&
		    priority < lowest_priority && priority > -1)
		{
			lowest_priority = priority;
			active_item = ActiveItem.FortuneWheelVideo;
		}

		// Check to see if the panel should be swapped out with Incentivized Ad
		priority = ABVariables.WELCOME_BACK_PRIORITY_ADD_COINS_VIDEO.Value;
		if (!MonoBehaviourSingleton<IncentiveManager>.Instance.IsGlobalVideoLimitExceeded &&
		    priority < lowest_priority && priority > -1)
		{
			lowest_priority = priority;
			active_item = ActiveItem.AddCoinsVideo;
		}

		// Check to see if the panel should be swapped out with TJ offerwall
		priority = ABVariables.WELCOME_BACK_PRIORITY_TJ_OFFERWALL.Value;
		// The two offerwall items have no condition other than their priority.
		if (priority < lowest_priority && priority > -1)
		{
			lowest_priority = priority;
			active_item = ActiveItem.TJOfferWall;
		}

		// check to see if the panel should be swapped out with ISI offerwall
		priority = ABVariables.WELCOME_BACK_PRIORITY_IS_OFFERWALL.Value;
		if (priority < lowest_priority && priority > -1)
		{
			lowest_priority = priority;
			active_item = ActiveItem.ISOfferWall;
		}

		// TJOfferWall is the fallback when every item is ineligible or turned off.
		if (active_item == ActiveItem.Invalid)
		{
			active_item = ActiveItem.TJOfferWall;
		}

		m_active_item.Value = (int)active_item;
	}

	private void on_help_button_click_listener(int index, GameObject button)
	{
		// The first click shows the help and starts an auto-close countdown. A click while help is
		// open forces that countdown to expire instead of hiding the help directly;
		// on_help_auto_close_timer_expired is its registered callback.
		if (!m_display_help)
		{
			//Play show tweens
			m_display_help = true;
			TweenHelper.play_tweens(m_show_help_tweens, true);

			//Set Timer to autoclose
			m_auto_close_help_timer.reset();
			m_auto_close_help_timer.init_one_shot_timer(m_help_auto_close_time, on_help_auto_close_timer_expired);
		}
		else
		{
			//Turn off auto close
			m_auto_close_help_timer.force_expiration_of_one_shot_timer();
		}
	}

	private void set_new_prize_line_object()
	{
		// Only the first collection flagged for the featured dialog is used. When none is flagged,
		// the labels and display prefab are left unchanged.
		m_new_prize_line = Array.Find(MonoBehaviourSingleton<CollectionsManager>.Instance.Collections, x => x.FeaturedNewPrizeLineDialogEnabled);
		if (m_new_prize_line == null)
		{
			return;
		}

		m_prize_line_name_ui_label.text = m_new_prize_line.CollectionDisplayInfo.collection_name;
		m_prize_line_description_ui_label.text = m_new_prize_line.CollectionDisplayInfo.base_bonus_text;

		// When there is no featured prize, the collection's first item prefab is displayed
		// instead.
		GameObject prize_object = (m_new_prize_line.FeaturedNewPrize == null)
			? m_new_prize_line.ItemPrefabs[0].gameObject
			: m_new_prize_line.FeaturedNewPrize.gameObject;
		Dictionary<DialogParamType, object> prize_param = new Dictionary<DialogParamType, object>()
		{
			{DialogParamType.DisplayObjectPrefab, prize_object}
		};

		MonoBehaviourSingleton<DialogManager>.Instance.apply_parameters(gameObject, prize_param);
	}

	private void try_to_spawn_seasonal_prize()
	{
		if (MonoBehaviourSingleton<SeasonalContentManager>.Instance.CanSpawnDailySeasonalPrize)
		{
			MonoBehaviourSingleton<SeasonalContentManager>.Instance.spawn_daily_seasonal_prize();
		}
	}

	private void try_to_spawn_new_prizeline()
	{
		// Clearing the flag below keeps set_new_prize_line_object from choosing this collection
		// the next time the dialog opens.
		if (m_new_prize_line != null)
		{
			if (m_new_prize_line.FeaturedNewPrize != null)
			{
				MonoBehaviourSingleton<CollectionsManager>.Instance.spawn_specific_prize(m_new_prize_line.FeaturedNewPrize.GroupId, 
					m_new_prize_line.FeaturedNewPrize.ItemId, CollectionsManager.PrizeSpawnType.FeaturedNewPrizeLine);
			}
			//Always turn off FeaturedPrizlineDialogEnable
			m_new_prize_line.FeaturedNewPrizeLineDialogEnabled = false;
		}
	}

	/// <summary>
	/// force_close carries the callback's index argument; any non-zero value closes the dialog even
	/// while loading.
	/// </summary>
	private void on_close_click_listener(int force_close, GameObject button)
	{
		//Prevent button from being clicked unless the timer expires
		if (!s_loading_time_complete && force_close == 0)
		{
			return;
		}

		MonoBehaviourSingleton<DialogManager>.Instance.close(gameObject);
	}

	private void on_help_auto_close_timer_expired()
	{
		//Play hide tweens
		m_display_help = false;
		TweenHelper.play_tweens(m_show_help_tweens, false);
	}

	private void on_loading_timer_expired()
	{
		//Turn off spin, start timer for close active
		//play close buttons
		m_loading_spin.SetActive(false);
		// Resetting the tween first makes it replay from the start on every reset of the dialog,
		// not only the first time.
		m_enable_close_tween.ResetToBeginning();
		m_enable_close_tween.PlayForward();
		s_loading_time_complete = true;
	}

	//Make role the timers
	void Update()
	{
		// Both timers are ticked only here, once per frame.
		if (m_auto_close_help_timer != null)
		{
			m_auto_close_help_timer.update();
		}

		if (m_loading_timer != null)
		{
			m_loading_timer.update();
		}
	}

	private void launch_flyoffs()
	{
		// The pending regen coin amount is passed to the flyoff call; nothing flies when it is
		// zero or less.
		int coin_flyoffs = MonoBehaviourSingleton<RegenManagerUI>.Instance.CoinRegenAmount;
		if (coin_flyoffs > 0)
		{
			MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs(m_flyoff_primary_currency_reward, coin_flyoffs, m_widget_primary_currency_new_hud, 0.0f, m_fly_off_start_position);
		}
	}

	private void on_purchase_offer_pack_listener(int index, GameObject button)
	{
		if (!s_loading_time_complete)
		{
			return;
		}

		// Nothing happens if IAP is not ready. The dialog closes only after a purchase has been
		// started.
		if (IAPManager.Instance.ReadyForPurchases)
		{
			MonoBehaviourSingleton<OfferPackManager>.Instance.purchase_current_pack(IAPPurchaseSource.WelcomeBackDynamicPlacement);
			MonoBehaviourSingleton<DialogManager>.Instance.close(gameObject);
		}
	}

	public void on_spin_wheel_video_listener(int index = 0, GameObject button = null)
	{
		if (!s_loading_time_complete)
		{
			return;
		}

		MonoBehaviourSingleton<SpinWheelManager>.Instance.on_watch_video_receiver(index, button);
	}

	public void on_add_coins_watch_video_listener(int index = 0, GameObject button = null)
	{
		if (!s_loading_time_complete)
		{
			return;
		}

		// Without a connection, a 3-second status message is shown instead of the video.
		if (!NetworkStateManager.isConnected)
		{
			StatusMessage.show_message("Internet Connection Required", 3.0f);
			return;
		}

		MonoBehaviourSingleton<IncentiveManager>.Instance.show_incentivized(IncentVideoPlacement.WelcomeBack, IncentiveRewardType.AddCoins);
	}

	private void on_add_coins_video_complete_listener()
	{
		// Fires from a static event for any completed add-coins video while this dialog exists,
		// and grants the amount read in Start.
		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.PrimaryCurrency, m_add_coins_video_reward_amt, PlayerResourceChangeType.IncentiveAd, null, null);
	}
}
