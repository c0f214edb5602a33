/*
 * Drives the game's tutorials from one singleton: the gameplay FTUE sections, the coin shop
 * tutorial and the chip dozer tutorial, each opened as a dialog from a ResourceLoader at a saved
 * index, plus one-time tip prompts that freeze the game. Awake restores the saved indices. init
 * must run afterwards: it creates the shared named values, registers the screen-complete callbacks
 * by name, reads the A/B flags and subscribes to game events. Screens report back through those
 * callbacks, whose handlers advance the index, save it, close the dialog and usually open the next
 * section. All three tutorials share m_current_tutorial_section, which holds whichever section was
 * opened last.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Individual tutorial tips can be shown based on number of dropped coins
/// </summary>

public class TutorialPopup : MonoBehaviourSingleton<TutorialPopup> {
	/// <summary>
	/// Tip ids accepted by show_tutorial_for_dropped_coin_count; any id above COIN_ATTACK_TIP_ID is
	/// clamped to it.
	/// </summary>
	private const int SINGLE_DROP_TIP_COINS_COLLECTED_ID = -1;
	private const int COIN_ATTACK_TIP_ID = 4;

	private const string SINGLE_DROP_TIP_SAVE_KEY = "got_" + "single-drop" + "_tip_once";
	private const string COIN_ATTACK_TIP_SAVE_KEY = "got_" + "coin-attack" + "_once";

	// How many single drops are needed before the player gets the single drop tip.
	const int COINS_COLLECTED_BEFORE_SINGLE_DROP_TIP = 5;

	const int MIN_LEVEL_TO_DISPLAY_TRIPLE_COIN_TIP = 3;

	const int TRIPLE_COIN_COUNT_BEFORE_SHOWING_TIP = 3;

	// The dropped coin count that counts as a single drop for the single drop tip.
	const int DROPPED_COIN_COUNT_FOR_SINGLE_DROP_TIP_ACTIVATION = 1;

	// used by the popup manager to specify which type of popup to trigger the triple coin tutorial
	const string TRIPLE_COIN_POPUP_ID = "TripleCoin";
	const string COIN_ATTACK_POPUP_ID = "CoinAttack";
	
	/// <summary>
	/// Size of m_FTUE_tutorial_sections_enabled, and the index at which IsFTUETutorialDone becomes
	/// true.
	/// </summary>
	const int NUMBER_OF_FTUE_TUTORIAL_SECTIONS = 4;
	/// <summary>
	/// Read only in Awake to carry older progress over.
	/// </summary>
	const string LEGACY_TUTORIAL_SECTION_SAVE_KEY = "tutorial_section";
	const string FTUE_TUTORIAL_SECTION_SAVE_KEY = "ftue_tutorial_section";

	const int NUMBER_OF_COIN_SHOP_TUTORIAL_SECTIONS = 1;
	const string COIN_SHOP_TUTORIAL_SECTION_SAVE_KEY = "coin_shop_tutorial_section";

	const string CHIP_DOZER_TUTORIAL_SECTION_SAVE_KEY = "TutorialSection.ChipDozer";

	const int TUTORIAL_DEFAULT_INDEX = 0; // 0 means we'll load the first FTUE prompt/screen

	/// <summary>
	/// Real time at which the last prompt was shown. Together with the 0.25 s delay, it blocks
	/// prompts that come too close together.
	/// </summary>
	float m_pause_start;
	float m_num_seconds_delay = 0.25f;
	int m_num_single_drops;
	/// <summary>
	/// Holds -1 only until Awake loads the saved value.
	/// </summary>
	int m_gameplay_tutorial_section_index = -1;
	int m_coin_shop_tutorial_popup_index = -1;
	int m_chip_dozer_tutorial_section_index = -1;

	bool m_got_single_drop_tip_once;
	bool m_got_coin_attack_once;

	[SerializeField] ResourceLoader[] m_FTUE_tutorial_sections;
	[SerializeField] ResourceLoader[] m_coin_shop_tutorials;
	[SerializeField] ResourceLoader[] m_chip_dozer_tutorial_sections;
	[SerializeField] GameObject m_3d_overlay_camera_object;

	[SerializeField] GameObject[] m_additional_tutorial_gameobjects;
	[SerializeField] ResourceLoader m_prizes_screen_resource_loader;
	/// <summary>
	/// Filled by object name in init and handed to TutorialSection.set_handlers.
	/// </summary>
	Dictionary<string,GameObject> m_additional_tutorial_objects_mapping = new Dictionary<string, GameObject>();
	
	TutorialSection m_current_tutorial_section;

	/// <summary>
	/// Per-section switch read by advance_ftue_tutorial_section, which skips disabled sections.
	/// </summary>
	bool[] m_FTUE_tutorial_sections_enabled = new bool[NUMBER_OF_FTUE_TUTORIAL_SECTIONS];

	bool m_is_current_tutorial_section_activated; // did the player get to the point where they can actually use the current tutorial section or did they quit the game before they could

	NamedValueBool m_is_prize_button_sparkling;

	NamedValueBool m_ftue_tutorial_active;

	bool m_is_tutorial_actived = true;

	public event System.Action on_ftue_prizes_button_clicked_event;

	public bool IgnorePlayerRedirects { 
		get; set;
	}

	public bool IsUsingNewFTUETutorial { get; private set; }
	public bool IsUsingNewCoinShopTutorial { get; private set; }

	public bool IsTutorialActive { 
		get {
			return m_is_tutorial_actived;
		}
		set {
			m_is_tutorial_actived = value;
		}
	}
	/// <summary>
	/// Writes to the save only when the value actually changes.
	/// </summary>
	bool IsCurrentTutorialSectionActivated
	{
		get
		{
			return m_is_current_tutorial_section_activated;
		}
		set
		{
			if (m_is_current_tutorial_section_activated != value)
			{
				SaveSystemHelper.save_bool(GameSaveKeys.get_save_key(GameSaveKeys.Ids.TutorialCurrentSectionActivated), value);
			}
			m_is_current_tutorial_section_activated = value;
		}
	}
	/// <summary>
	/// True when the new FTUE is off, or once the index has passed the last section (index 4 or
	/// more).
	/// </summary>
	public bool IsFTUETutorialDone {
		get {
			return !IsUsingNewFTUETutorial || (m_gameplay_tutorial_section_index >= NUMBER_OF_FTUE_TUTORIAL_SECTIONS);
		}
	}

	public bool IsCoinShopTutorialDone {
		get {
			return m_coin_shop_tutorial_popup_index >= NUMBER_OF_COIN_SHOP_TUTORIAL_SECTIONS;
		}
	}
	/// <summary>
	/// Depends on the array length rather than on a constant.
	/// </summary>
	public bool IsChipDozerTutorialDone {
		get {
			return m_chip_dozer_tutorial_section_index >= m_chip_dozer_tutorial_sections.Length;
		}
	}
	
	/// <summary>
	/// Backed by a named value created in init; reading or setting it earlier dereferences null.
	/// </summary>
	public bool IsPrizeButtonSparkling {
		get {
			return m_is_prize_button_sparkling.Value;
		}
		private set	{
			m_is_prize_button_sparkling.Value = value;
		}
	}

	public bool FTUETutorialActive {
		get {
			return m_ftue_tutorial_active.Value;
		}
		private set {
			m_ftue_tutorial_active.Value = value;
		}
	}

	public bool IsNewTutorialActiveAndShowing
	{
		get
		{
			return m_current_tutorial_section != null && m_current_tutorial_section.IsTutorialScreenShowing;
		}
	}

	public bool IsNewTutorialActive
	{
		get
		{
			return m_current_tutorial_section != null;
		}
	}

	/// <summary>
	/// All conditions must hold. On Jackpot there must be no slot machine view, camera animation or
	/// plaque. In general redirects must be allowed, no popup showing, the main screen current and
	/// no dialog open.
	/// </summary>
	public bool IsPlayerReadyForTutorial {
		get {
			// Can return true before this, but generally, these are the blocking requirements for ready.
			if (Platforms.IsJackpot) {
				if (MonoBehaviourSingleton<JackpotCameraAnimation>.Instance.IsViewingSlotMachine || MonoBehaviourSingleton<JackpotCameraAnimation>.Instance.IsAnimating || MonoBehaviourSingleton<JackpotPlaque>.Instance.IsPlaying) {
					return false;
				}
			}
			
			if (IgnorePlayerRedirects || MonoBehaviourSingleton<PopupManager>.Instance.IsPopupShowing || Menus.CurrentScreen != ScreenType.Main || MonoBehaviourSingleton<DialogManager>.Instance.NumDialogs != 0) {
				return false;
			}
			
			return true;
		}
	}

	void Awake() {
		MonoBehaviourSingleton<TutorialPopup>.Instance = this;

		// The old progress is read first and only serves as the default for the new key. Example:
		// a legacy 2 becomes 3 and is used only if no FTUE index was ever saved; a legacy 0 stays
		// 0.
		m_gameplay_tutorial_section_index =  SaveSystemHelper.get_int(LEGACY_TUTORIAL_SECTION_SAVE_KEY, TUTORIAL_DEFAULT_INDEX);
		// convert legacy index to new one
		if (m_gameplay_tutorial_section_index > 0)
			m_gameplay_tutorial_section_index ++;

		m_gameplay_tutorial_section_index = SaveSystemHelper.get_int(FTUE_TUTORIAL_SECTION_SAVE_KEY, m_gameplay_tutorial_section_index);

		m_coin_shop_tutorial_popup_index = SaveSystemHelper.get_int(COIN_SHOP_TUTORIAL_SECTION_SAVE_KEY, TUTORIAL_DEFAULT_INDEX);

		m_chip_dozer_tutorial_section_index = SaveSystemHelper.get_int(CHIP_DOZER_TUTORIAL_SECTION_SAVE_KEY, TUTORIAL_DEFAULT_INDEX);
	}

	/// <summary>
	/// Relies on the indices loaded in Awake, and must run before anything reads
	/// IsPrizeButtonSparkling or FTUETutorialActive.
	/// </summary>
	public void init() {
		m_is_prize_button_sparkling = NamedValueRegistry.Root.set_bool("TutorialPopup.IsPrizeButtonSparkling",false);
		m_ftue_tutorial_active = NamedValueRegistry.Root.set_bool("TutorialPopup.FTUETutorialActive",false);

		// Tutorial screens report back through these names, each mapped to a handler below.
		DefaultCallbackRegistry.Instance.register_callback("TutorialPopup.chip_dozer_tutorial_screen_complete", chip_dozer_tutorial_screen_complete);
		DefaultCallbackRegistry.Instance.register_callback("TutorialPopup.ftue_tutorial_screen_complete", ftue_tutorial_screen_complete);
		DefaultCallbackRegistry.Instance.register_callback("TutorialPopup.coin_shop_tutorial_screen_complete", coin_shop_tutorial_screen_complete);
		DefaultCallbackRegistry.Instance.register_callback("TutorialPopup.ftue_prizes_screen_button_pressed_receiver", ftue_prizes_screen_button_pressed_receiver);

		foreach (GameObject tutorial_gameobject in m_additional_tutorial_gameobjects)
		{
			// Add throws on a repeated name; the catch keeps the first object with that name and
			// moves on.
			try
			{
				m_additional_tutorial_objects_mapping.Add(tutorial_gameobject.name, tutorial_gameobject);
			}
			catch (System.Exception)
			{}
		}

		TutorialSection.set_handlers(m_prizes_screen_resource_loader, m_additional_tutorial_objects_mapping);
		TutorialPrizeRotation.set_handlers(this);

		m_is_current_tutorial_section_activated = SaveSystemHelper.load_bool(GameSaveKeys.get_save_key(GameSaveKeys.Ids.TutorialCurrentSectionActivated), false);

		for (int index =0 ; index < NUMBER_OF_FTUE_TUTORIAL_SECTIONS; index ++) {
			m_FTUE_tutorial_sections_enabled[index] = false;
		}

		IsUsingNewFTUETutorial = ABVariables.FTUE_TUTORIAL_ENABLED.Value;
		// Section 0 follows the FTUE flag, section 1 is always skipped, and sections 2 and 3
		// follow their own flags.
		m_FTUE_tutorial_sections_enabled[0] = IsUsingNewFTUETutorial;
		m_FTUE_tutorial_sections_enabled[1] = false;
		m_FTUE_tutorial_sections_enabled[2] = ABVariables.FTUE_COLLECTION_SECTION_ENABLED.Value;
		m_FTUE_tutorial_sections_enabled[3] = ABVariables.FTUE_PRIZE_SECTION_ENABLED.Value;

		IsUsingNewCoinShopTutorial = ABVariables.COIN_SHOP_FTUE_ENABLED.Value;
		// The coin shop tutorial starts on running out of coins, but only once the FTUE is
		// finished; otherwise play_ftue_tutorial arms it when the FTUE ends.
		if (IsUsingNewCoinShopTutorial && IsFTUETutorialDone && !IsCoinShopTutorialDone) {
			CoinDropSystem.on_out_of_coins_event += play_coin_shop_tutorial;
		}

		// With tutorials off, the tip flags stay false and the popup and activation listeners are
		// never added.
		if (!IsTutorialActive) {
			return;
		}

		load();

		PopupManager.on_popup_animation_done_event += popup_animation_done_listener;
		TutorialSection.s_current_selection_activated_event += current_selection_activated_event_listener;
	}
	
	/// <summary>
	/// Either finishes the FTUE, restoring the banner, hiding the overlay camera and clearing the
	/// flag, or opens the section at the current index and starts it.
	/// </summary>
	public void play_ftue_tutorial() {
		if (IsFTUETutorialDone) {
			MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.enable_banner(false);

			FTUETutorialActive = false;
			m_3d_overlay_camera_object.SetActive(false);

			if (IsUsingNewCoinShopTutorial && !IsCoinShopTutorialDone) {
				// first coin shop launch can occur after finishing out new FTUE tutorial
				CoinDropSystem.on_out_of_coins_event -= play_coin_shop_tutorial;
				// Removing first keeps the handler from being added twice across repeated calls.
				CoinDropSystem.on_out_of_coins_event += play_coin_shop_tutorial;
			}

			return;
		}

		m_3d_overlay_camera_object.SetActive(true);

		MonoBehaviourSingleton<AdSystemCoinDozer>.Instance.disable_banner();

		m_current_tutorial_section = open_tutorial_section(m_FTUE_tutorial_sections, m_gameplay_tutorial_section_index);

		// A section the player had already reached before quitting, and that cannot restart, is
		// skipped. Example: at index 2 with section 3 disabled, the index moves to 4, is not
		// valid, and no section stays open.
		if (IsCurrentTutorialSectionActivated && m_current_tutorial_section.DontReloadIfQuitEarly)
		{
			// We can't properly restart this
			advance_ftue_tutorial_section();

			MonoBehaviourSingleton<DialogManager>.Instance.close(m_current_tutorial_section.gameObject);
			IsCurrentTutorialSectionActivated = false;

			if (!m_FTUE_tutorial_sections.is_index_valid(m_gameplay_tutorial_section_index))
			{
				m_current_tutorial_section = null;
				return;
			}

			m_current_tutorial_section = open_tutorial_section(m_FTUE_tutorial_sections, m_gameplay_tutorial_section_index);
		}

		// The section's own completion event leads to ftue_tutorial_section_complete, just like
		// the named callback.
		m_current_tutorial_section.m_tutorial_section_complete_event += tutorial_section_complete_listener;
		m_current_tutorial_section.play_next_tutorial_in_section();

		FTUETutorialActive = true;
	}
	public void show_daily_gift_tutorial()
	{
		// Skipped while the menu screen is up or on the Haunted platform.
		if (MonoBehaviourSingleton<HUDManager>.Instance.IsMenuScreenEnabled || Platforms.IsHaunted)
		{
			return;
		}

		MonoBehaviourSingleton<TutorialPromptManager>.Instance.DailyGiftTutorial.Loader.load();
		display_tutorial_prompt(MonoBehaviourSingleton<TutorialPromptManager>.Instance.DailyGiftTutorial.GetComponent<GamePausedPromptBinding>());
		// One-shot: the listener unloads the prompt and removes itself on the first click.
		DailyGiftSystem.on_daily_gift_button_clicked_event += on_daily_gift_button_clicked_listener;
	}

	void on_daily_gift_button_clicked_listener()
	{
		DailyGiftSystem.on_daily_gift_button_clicked_event -= on_daily_gift_button_clicked_listener;
		MonoBehaviourSingleton<TutorialPromptManager>.Instance.DailyGiftTutorial.Loader.unload();
	}

	void tutorial_section_complete_listener() {
		m_current_tutorial_section.m_tutorial_section_complete_event -= tutorial_section_complete_listener;
		ftue_tutorial_section_complete();
	}

	/// <summary>
	/// No bounds check: callers must pass an index inside the array.
	/// </summary>
	TutorialSection open_tutorial_section(ResourceLoader[] tutorial_section_array, int tutorial_section_index) {
		GameObject tutorial_section = MonoBehaviourSingleton<DialogManager>.Instance.open_from_loader(tutorial_section_array[tutorial_section_index], null);
		TutorialSection selected_tutorial_section = tutorial_section.GetComponent<TutorialSection>() as TutorialSection;
		return selected_tutorial_section;
	}

	/// <summary>
	/// Unsubscribing first stops the section's completion event from advancing a second time. When
	/// there is no section, or tutorial_screen_finished() returns false, the whole section is
	/// completed and the next one played.
	/// </summary>
	public void ftue_tutorial_screen_complete(int index_in = 0, GameObject object_in = null) {
		if (m_current_tutorial_section != null)
		{
			m_current_tutorial_section.m_tutorial_section_complete_event -= tutorial_section_complete_listener;
		}
		if (m_current_tutorial_section == null || !m_current_tutorial_section.tutorial_screen_finished())
		{
			ftue_tutorial_section_complete();
		}
	}

	/// <summary>
	/// Ends with play_ftue_tutorial, which opens the next enabled section or, past the last one,
	/// runs the finishing branch.
	/// </summary>
	public void ftue_tutorial_section_complete() {
		advance_ftue_tutorial_section();
		
		if (m_current_tutorial_section != null) {
			MonoBehaviourSingleton<DialogManager>.Instance.close(m_current_tutorial_section.gameObject);
		}

		IsCurrentTutorialSectionActivated = false;
		m_current_tutorial_section = null;
		play_ftue_tutorial();
	}

	/// <summary>
	/// Always moves at least one step, then skips disabled sections. Example with flags [true,
	/// false, true, false]: 0 goes to 2, and 2 goes to 4, which makes IsFTUETutorialDone true.
	/// </summary>
	public void advance_ftue_tutorial_section()
	{
		do
		{
			m_gameplay_tutorial_section_index++;
		} while (m_gameplay_tutorial_section_index < NUMBER_OF_FTUE_TUTORIAL_SECTIONS && !m_FTUE_tutorial_sections_enabled[m_gameplay_tutorial_section_index]);
		SaveSystemHelper.set_int(FTUE_TUTORIAL_SECTION_SAVE_KEY,m_gameplay_tutorial_section_index); // save off new index
	}

	public void ftue_prizes_screen_button_pressed_receiver(int index_in, GameObject object_in) {
		// This back button handler removes itself once it has run while the FTUE is inactive.
		Menus.on_puzzle_and_prizes_back_button_clicked_event += on_puzzle_and_prizes_back_button_clicked_receiver;
		IsPrizeButtonSparkling = true;
		ftue_tutorial_screen_complete();
	}

	public void play_coin_shop_tutorial()
	{
		// Removed first so that running out of coins again does not reopen the tutorial.
		CoinDropSystem.on_out_of_coins_event -= play_coin_shop_tutorial;
		m_current_tutorial_section = open_tutorial_section(m_coin_shop_tutorials, m_coin_shop_tutorial_popup_index);
		m_current_tutorial_section.play_next_tutorial_in_section();
	}

	public void coin_shop_tutorial_screen_complete(int index_in, GameObject object_in)
	{
		if (m_current_tutorial_section == null || !m_current_tutorial_section.tutorial_screen_finished())
		{
			// With one coin shop section, index 0 becomes 1, IsCoinShopTutorialDone turns true and
			// nothing more opens.
			m_coin_shop_tutorial_popup_index++;
			SaveSystemHelper.set_int(COIN_SHOP_TUTORIAL_SECTION_SAVE_KEY, m_coin_shop_tutorial_popup_index); // save off new index
			if (m_current_tutorial_section != null)
			{
				MonoBehaviourSingleton<DialogManager>.Instance.close(m_current_tutorial_section.gameObject);
			}
			IsCurrentTutorialSectionActivated = false;
			m_current_tutorial_section = null;

			if (!IsCoinShopTutorialDone)
			{
				play_coin_shop_tutorial();
			}
		}
	}

	public void play_chip_dozer_tutorial()
	{
		// The index is used unchecked; it is only valid while IsChipDozerTutorialDone is false.
		m_current_tutorial_section = open_tutorial_section(m_chip_dozer_tutorial_sections, m_chip_dozer_tutorial_section_index);
		m_current_tutorial_section.play_next_tutorial_in_section();
	}

	public void chip_dozer_tutorial_screen_complete(int index_in, GameObject object_in)
	{
		if (m_current_tutorial_section == null || !m_current_tutorial_section.tutorial_screen_finished())
		{
			// Unlike the coin shop tutorial, the next chip dozer section is not opened
			// automatically.
			m_chip_dozer_tutorial_section_index++;
			SaveSystemHelper.set_int(CHIP_DOZER_TUTORIAL_SECTION_SAVE_KEY, m_chip_dozer_tutorial_section_index); // save off new index
			if (m_current_tutorial_section != null)
			{
				MonoBehaviourSingleton<DialogManager>.Instance.close(m_current_tutorial_section.gameObject);
			}
			IsCurrentTutorialSectionActivated = false;
			m_current_tutorial_section = null;
		}
	}

	void on_puzzle_and_prizes_back_button_clicked_receiver () {
		// Ignored while the FTUE is active, so the handler stays subscribed until a later click.
		if (FTUETutorialActive) {
			return;
		}

		if (on_ftue_prizes_button_clicked_event != null) {
			on_ftue_prizes_button_clicked_event();
		}

		IsPrizeButtonSparkling = false;
		Menus.on_puzzle_and_prizes_back_button_clicked_event -= on_puzzle_and_prizes_back_button_clicked_receiver;
	}

	void load () {
		m_got_single_drop_tip_once = SaveSystemHelper.load_bool(SINGLE_DROP_TIP_SAVE_KEY, false);
		// Only reached from init when tutorials are active.
		m_got_coin_attack_once = SaveSystemHelper.load_bool(COIN_ATTACK_TIP_SAVE_KEY, false);
	}

	// Helper method to cut down on duplicated code - if this is the correct amount of coins, pause for this popup
	bool show_tutorial_for_dropped_coin_count (int tutorial_tip_id, int dropped_coin_count) {
		// using the new FTUE tutorial show nothing
		if (IgnorePlayerRedirects || !IsTutorialActive || IsUsingNewFTUETutorial) {
			// Legacy tips never appear while the new FTUE is in use or redirects are blocked.
			return false;
		}

		// Prevent popping up tutorial on other screens
		if (Menus.CurrentScreen != ScreenType.Main) {
			return false;
		}

		// Any id above 4 becomes the coin attack tip; ids 0 to 3 match no case and give false.
		if (tutorial_tip_id > COIN_ATTACK_TIP_ID) {
			tutorial_tip_id = COIN_ATTACK_TIP_ID;
		}

		switch (tutorial_tip_id) {
		case SINGLE_DROP_TIP_COINS_COLLECTED_ID:
			if (m_got_single_drop_tip_once) {
				return false;
			}

			// Example: five drops of exactly one coin show the tip on the fifth. A drop of any
			// other count before that marks the tip as seen and saves it, so it never shows.
			if (dropped_coin_count == DROPPED_COIN_COUNT_FOR_SINGLE_DROP_TIP_ACTIVATION) {
				// increment the counter; if it's >= COINS_COLLECTED_BEFORE_SINGLE_DROP_TIP, return display_single_drop_tip()
				if (++m_num_single_drops >= COINS_COLLECTED_BEFORE_SINGLE_DROP_TIP) {
					// If the prompt is refused, the counter stays at 5 or more and the next
					// one-coin drop tries again.
					return display_single_drop_tip();
				}
			} else {
				m_got_single_drop_tip_once = true;
				SaveSystemHelper.save_bool(SINGLE_DROP_TIP_SAVE_KEY, m_got_single_drop_tip_once);
			}
			break;
		
		case COIN_ATTACK_TIP_ID:
			// Parameter unneeded

			if (!m_got_coin_attack_once) {
				// The coin drop count plays no part in this tip.
				return display_coin_attack_tutorial();
			}
			break;
		}

		return false;
	}

	bool display_tutorial_prompt(GamePausedPromptBinding prompt)
	{
		// Real time keeps the delay check working while Time.timeScale is 0.
		float current_time = Time.realtimeSinceStartup;
		// If game already paused, do nothing
		if (IsTutorialActive == false || (current_time - m_pause_start) <= m_num_seconds_delay || prompt == null) {
			// Example: with the last prompt at 10.0 s, a call at 10.2 s is refused (0.2 ≤ 0.25)
			// and one at 10.3 s is shown. m_pause_start starts at 0, so calls in the first 0.25 s
			// are refused too.
			return false;
		}

		m_pause_start = current_time;
		prompt.gameObject.SetActive(true);
		prompt.activate(m_pause_start, m_num_seconds_delay);

		return true;
	}

	bool display_single_drop_tip()
	{
		GamePausedPromptBinding single_drop_prompt = MonoBehaviourSingleton<TutorialPromptManager>.Instance.TryTappingPrompt;

		if (display_tutorial_prompt(single_drop_prompt))
		{
			// The tip is saved as seen only when its prompt actually appeared.
			m_got_single_drop_tip_once = true;
			SaveSystemHelper.save_bool(SINGLE_DROP_TIP_SAVE_KEY, m_got_single_drop_tip_once);
			return true;
		}

		return false;
	}

	bool display_coin_attack_tutorial()
	{
		GamePausedPromptBinding single_drop_prompt = MonoBehaviourSingleton<TutorialPromptManager>.Instance.CoinAttackPrompt;

		if (display_tutorial_prompt(single_drop_prompt))
		{
			m_got_coin_attack_once = true;
			SaveSystemHelper.save_bool(COIN_ATTACK_TIP_SAVE_KEY, m_got_coin_attack_once);
			return true;
		}

		return false;
	}

	public void on_coin_dropped (int dropped_coin_count) {
		// we are using new FTUE tutorial - no dialog/pause happens
		if (!IsTutorialActive || IsUsingNewFTUETutorial || IgnorePlayerRedirects) {
			return;
		}
		// second condition- player must wait min_delay seconds for subsequent runs
		if (show_tutorial_for_dropped_coin_count(SINGLE_DROP_TIP_COINS_COLLECTED_ID, dropped_coin_count)) {
			// Freezes gameplay while the prompt is up; this method never restores the time scale.
			Time.timeScale = 0f;
		}
	}

	void current_selection_activated_event_listener()
	{
		// Raised by any TutorialSection through a static event; the property saves it, so after a
		// restart play_ftue_tutorial can skip a section that cannot restart.
		IsCurrentTutorialSectionActivated = true;
	}

	void popup_animation_done_listener(string type) {
		if(type == COIN_ATTACK_POPUP_ID) {
			// Only the coin attack popup leads here; 0 is passed because that tip ignores the
			// count.
			if(show_tutorial_for_dropped_coin_count(COIN_ATTACK_TIP_ID, 0)) {
				Time.timeScale = 0f;
			}
		}
	}
}
