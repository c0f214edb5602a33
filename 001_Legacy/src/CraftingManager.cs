/*
 * Manages the crafting feature as a scene singleton: whether it is unlocked, whether the super
 * rare key is unlocked, premium key costs and rewards, the first-use tutorial chain, a "new" badge
 * and the crafting screen dialog. Awake registers the named callbacks, and init must run before
 * anything reads IsUnlocked, SuperRareUnlocked or BoostOfTheDay, because their backing registry
 * values and the static boost component are only created there. Level changes, key spawns, key
 * collections, rare key bonus changes and chest-ready events each update unlock state or show a
 * tutorial, and most listeners detach themselves after their first success. The screen opens
 * through a short delayed call that turns off the HUD, shake, banner ad and popups, and its hidden
 * event turns them back on.
 */
using UnityEngine;

    public class CraftingManager : MonoBehaviourSingleton<CraftingManager> {

        // --- Save system ---
        public const string CRAFTING_SCREEN_FTUE_SHOWN_SAVE_KEY = "Crafting.Screen.FTUE.Shown";
        public const string CRAFTING_SCREEN_FTUE_COLLECT_SHOWN_SAVE_KEY = "Crafting.Screen.FTUE.Collect.Shown";
        /// <summary>
        /// Read in init as the starting badge state and rewritten each time opening the screen
        /// changes the badge.
        /// </summary>
        public const string CRAFTING_NEW_BADGE_ACTIVE_SAVE_KEY = "Crafting.NewBadge.Active";

        // --- Data System ---
        private int m_premium_cost_common = 10;
        private int m_premium_cost_uncommon = 20;
        private int m_premium_cost_rare = 30;
        private int m_premium_cost_super_rare = 50;
        /// <summary>
        /// The costs above and these rewards keep their defaults only until init replaces all eight
        /// with the ABVariables values.
        /// </summary>
        private int m_premium_reward_common = 10;
        private int m_premium_reward_uncommon = 4;
        private int m_premium_reward_rare = 3;
        private int m_premium_reward_super_rare = 1;

        // --- Private stuff ---
        [SerializeField]         
        private ResourceID m_dialog_active_boosts = null;
        /// <summary>
        /// Opened by show_crafting_screen_internal; the GameObject it returns is kept in
        /// m_crafting_screen.
        /// </summary>
        [SerializeField]         
        private ResourceID m_crafting_screen_id = null;
        /// <summary>
        /// The first crafting prompt: init treats it having been shown as an unlock, a key spawn or
        /// reaching the unlock level shows it, dismissing it opens the screen, and opening the
        /// screen marks it shown.
        /// </summary>
        [SerializeField]         
        private TutorialPrompt m_crafting_tutorial_prompt = null;
        [SerializeField]         
        private TutorialPrompt m_crafting_screen_start_tutorial_prompt = null;
        [SerializeField]         
        private TutorialPrompt m_crafting_screen_collect_tutorial_prompt = null;
        [SerializeField]         
        private TutorialPrompt m_crafting_screen_boost_tutorial_prompt = null;

        /// <summary>
        /// Non-null from the moment the dialog opens until its hidden event fires;
        /// hide_crafting_screen only deactivates it, so CraftingScreenShowing stays true while
        /// hidden.
        /// </summary>
        private GameObject m_crafting_screen = null;

        /// <summary>
        /// These four stay null until init assigns them, so the properties that wrap them throw a
        /// NullReferenceException if used earlier.
        /// </summary>
        private NamedValueBool m_super_rare_key_unlocked = null;
        private NamedValueBool m_new_badge_active = null;
        private NamedValueInt m_crafting_unlock_level = null;
        private NamedValueBool m_crafting_unlocked = null;

        /// <summary>
        /// Static so the static save path can reach it without an instance; it is null until init
        /// finds the child component.
        /// </summary>
        private static CraftingBoostOfTheDay s_boost_of_the_day = null;

        private const float SHOW_TUTORIAL_COROUTINE_INTERVAL = 1f;

        private const string DOT = ".";
        private const string ACTIVE_BOOSTS = "ActiveBoosts";
        private const string CRAFTING_SYSTEM = "CraftingSystem";
        private const string GACHA = "Gacha";

        /// <summary>
        /// Resolves to "ActiveBoosts.open"; the constant below resolves to
        /// "CraftingSystem.Gacha.trade_for_item".
        /// </summary>
        private const string OPEN = ACTIVE_BOOSTS + DOT + "open";
        private const string TRADE_GACHA_FOR_ITEM = CRAFTING_SYSTEM + DOT + GACHA + DOT + "trade_for_item";

        /// <summary>
        /// Set when a tutorial prompt is dismissed and consumed the next time the screen actually
        /// opens, where it turns the badge on.
        /// </summary>
        private bool m_turn_on_new_badge = false;

        /// <summary>
        /// Cached across dialog openings, for the reason given at the setup call below.
        /// </summary>
        private UIScrollableBase m_scrollable_base = null;

        // --- Event system ---
        public static event System.Action on_super_rare_lock_state_changed_event;
        public static event System.Action on_crafting_screen_closed_event;
        /// <summary>
        /// Raised with the traded treasure, the coin reward and the amount spent, in that order.
        /// </summary>
        public static event System.Action<KompuGacha.Treasure, int, int> on_trade_gacha_for_item_event;
        public static event System.Action on_trade_gacha_tap_with_insufficient_resources_event;
        // --- Getters / Setters ---
        public int PremiumCostCommon { get { return m_premium_cost_common; } }
        public int PremiumCostUncommon { get { return m_premium_cost_uncommon; } }
        public int PremiumCostRare { get { return m_premium_cost_rare; } }
        public int PremiumCostSuperRare { get { return m_premium_cost_super_rare; } }

        public int PremiumRewardCommon { get { return m_premium_reward_common; } }
        public int PremiumRewardUncommon { get { return m_premium_reward_uncommon; } }
        public int PremiumRewardRare { get { return m_premium_reward_rare; } }
        public int PremiumRewardSuperRare { get { return m_premium_reward_super_rare; } }

        public bool CraftingScreenShowing { get { return m_crafting_screen != null; } }

        public bool SuperRareUnlocked {
            get {
                return m_super_rare_key_unlocked.Value;
            }
            private set {
                m_super_rare_key_unlocked.Value = value;
            }
        }

        public bool IsUnlocked {
            get {
                return m_crafting_unlocked.Value;
            }
            private set {
                m_crafting_unlocked.Value = value;
            }
        }

        public static CraftingBoostOfTheDay BoostOfTheDay {
            get {
                return s_boost_of_the_day;
            }
        }

        /// <summary>
        /// Registers the two named callbacks before init runs; neither of those handlers reads the
        /// registry values that init creates.
        /// </summary>
        void Awake() {
            Instance = this;

            DefaultCallbackRegistry registry = DefaultCallbackRegistry.Instance;
            registry.register_callback(OPEN, new CallbackRegistryDelegate(open_active_boosts_dialog));
            registry.register_callback(TRADE_GACHA_FOR_ITEM, new CallbackRegistryDelegate(trade_gacha_for_item));
        }

        /// <summary>
        /// Order matters here: each registry value is created before the property that wraps it is
        /// read or written, and the screen callbacks and badge state are in place before
        /// KeySpawnManager starts.
        /// </summary>
        public void init() {
            StopwatchHelper.Start(string.Empty);

            // If no collection carries this bonus identifier, the prize name entry is not written
            // at all.
            Collection super_rare_collection = CollectionsManager.Instance.find_collection_by_bonus_identifier("RareKeySpawnChance");
            if (super_rare_collection != null) {
                NamedValueRegistry.Root.set_string("CraftingManager.SuperRareKeyPrizeName", super_rare_collection.PrizeLineIdentifier);
            }

            // The registry values are created with false here and then set from the current level
            // and the first crafting tutorial, so the unlock state is recomputed on every start.
            m_crafting_unlocked = NamedValueRegistry.Root.set_bool("CraftingManager.IsUnlocked", false);
            m_crafting_unlock_level = NamedValueRegistry.Root.set_int("CraftingManager.UnlockLevel", ABVariables.CRAFTING_SYSTEM_UNLOCK_LEVEL.Value);
            // Crafting unlocks once the current level reaches the A/B unlock level, for example
            // level 12 with an unlock level of 12, or once a spawned key has shown its tutorial.
            IsUnlocked = Progression.Instance.CurrentLevel >= m_crafting_unlock_level.Value
                || TutorialManager.Instance.get_has_been_shown(m_crafting_tutorial_prompt);

            m_super_rare_key_unlocked = NamedValueRegistry.Root.set_bool("CraftingManager.IsSuperRareKeyUnlocked", false);
            // The rare key bonus listener is attached only while still locked; it detaches itself
            // once the bonus level rises above zero.
            SuperRareUnlocked = BonusSystem.Instance.RareKeySpawnChance.Level > 0;
            if (!SuperRareUnlocked) {
                BonusSystem.Instance.RareKeySpawnChance.on_level_changed_event += on_super_rare_bonus_changed_listener;
            }

            m_premium_cost_common = ABVariables.CRAFTING_SYSTEM_KEY_COST_COMMON.Value;
            m_premium_cost_uncommon = ABVariables.CRAFTING_SYSTEM_KEY_COST_UNCOMMON.Value;
            m_premium_cost_rare = ABVariables.CRAFTING_SYSTEM_KEY_COST_RARE.Value;
            m_premium_cost_super_rare = ABVariables.CRAFTING_SYSTEM_KEY_COST_SUPER_RARE.Value;

            m_premium_reward_common = ABVariables.CRAFTING_SYSTEM_KEY_REWARD_AMOUNT_COMMON.Value;
            m_premium_reward_uncommon = ABVariables.CRAFTING_SYSTEM_KEY_REWARD_AMOUNT_UNCOMMON.Value;
            m_premium_reward_rare = ABVariables.CRAFTING_SYSTEM_KEY_REWARD_AMOUNT_RARE.Value;
            m_premium_reward_super_rare = ABVariables.CRAFTING_SYSTEM_KEY_REWARD_AMOUNT_SUPER_RARE.Value;

            // A CraftingBoostOfTheDay must exist on this object or one of its children, or the
            // next line dereferences null.
            s_boost_of_the_day = GetComponentInChildren<CraftingBoostOfTheDay>();
            s_boost_of_the_day.init();
            s_boost_of_the_day.load();

            Main.on_before_save_event += on_before_save_listener;

            // Attached even if crafting is already unlocked; in that case the first level change
            // still runs the tutorial setup once and then detaches.
            Progression.on_level_change_event += on_level_changed_listener;
            CraftingChestManager.on_chest_ready_to_claim_event += on_chest_ready_to_claim_listener;

            // Stays attached until a key from the "SuperRare" group is collected, even when the
            // super rare key is already unlocked.
            KeySpawnManager.on_key_collected_event += on_key_collected_listener;

            // Once the first prompt has been shown, later starts skip the spawn listener because
            // init already counts that prompt as an unlock.
            bool key_spawn_tutorial_shown = TutorialManager.Instance.get_has_been_shown(m_crafting_tutorial_prompt);
            if (!key_spawn_tutorial_shown) {
                KeySpawnManager.on_key_spawned_event += on_key_spawned_listener;
            }

            DefaultCallbackRegistry.Instance.register_callback("CraftingManager.on_hide_crafting_screen_receiver", new CallbackRegistryDelegate(on_hide_crafting_screen_receiver));
            DefaultCallbackRegistry.Instance.register_callback("CraftingManager.on_show_crafting_screen_receiver", new CallbackRegistryDelegate(on_show_crafting_screen_receiver));

            // A missing save entry yields false, so the badge starts off on a fresh save.
            bool new_badge_is_active = SaveSystemHelper.load_bool(CRAFTING_NEW_BADGE_ACTIVE_SAVE_KEY, false);
            m_new_badge_active = NamedValueRegistry.Root.set_bool("CraftingManager.NewBadge.Active", new_badge_is_active);

            // Called after the key listeners above are attached, so spawn and collect events
            // raised from here on reach them.
            KeySpawnManager.Instance.init();

            StopwatchHelper.Stop(string.Empty);
        }

        /// <summary>
        /// Throws if init has not yet assigned the static boost component.
        /// </summary>
        public static void save() {
            s_boost_of_the_day.save();
        }


        // --- Action Methods ---
        public void open_active_boosts_dialog() {
            DialogManager.Instance.open_from_id(m_dialog_active_boosts);
        }

        /// <summary>
        /// Adapts to the (int, GameObject) shape of the other registered receivers and ignores both
        /// arguments.
        /// </summary>
        public void open_active_boosts_dialog(int index_in, GameObject object_in) {
            open_active_boosts_dialog();
        }

        /// <summary>
        /// Only the first prompt is shown now; the others follow through the dismissal callbacks:
        /// first prompt dismissed opens the screen, which shows the start prompt, whose dismissal
        /// shows the boost prompt, whose dismissal awards the first-use boost.
        /// </summary>
        private void add_tutorials_and_show_first() {
			TutorialManager.Instance.add_tutorial(m_crafting_tutorial_prompt, on_crafting_tutorial_prompt_dismissed);
            TutorialManager.Instance.add_tutorial(m_crafting_screen_start_tutorial_prompt, on_crafting_screen_start_tutorial_dismissed);
            TutorialManager.Instance.add_tutorial(m_crafting_screen_boost_tutorial_prompt, on_crafting_screen_boost_tutorial_dismissed);

            TutorialManager.Instance.show_tutorial(m_crafting_tutorial_prompt);
        }

        // --- Events ---
        public void on_level_changed_listener(int current_level, int previous_level) {
            if (!IsUnlocked) {
                IsUnlocked = Progression.Instance.CurrentLevel >= m_crafting_unlock_level.Value;
            }
            
            if (IsUnlocked) {
                add_tutorials_and_show_first();
                Progression.on_level_change_event -= on_level_changed_listener;
            }
        }

        /// <summary>
        /// Reuses the first prompt's dismissal handler, so dismissing the collect prompt also sets
        /// the badge flag and opens the screen; chests that become ready before unlock leave the
        /// listener attached.
        /// </summary>
        private void on_chest_ready_to_claim_listener(CraftingChestManager.CraftingChestType chest_type) {
            if (IsUnlocked) {
                TutorialManager.Instance.add_tutorial(m_crafting_screen_collect_tutorial_prompt, on_crafting_tutorial_prompt_dismissed);
                TutorialManager.Instance.show_tutorial(m_crafting_screen_collect_tutorial_prompt);

                CraftingChestManager.on_chest_ready_to_claim_event -= on_chest_ready_to_claim_listener;
            }
        }

        /// <summary>
        /// A spawned key unlocks crafting whatever the current level is, then this one-shot
        /// listener detaches.
        /// </summary>
        private void on_key_spawned_listener(ItemCollectable item) {
            TutorialManager.Instance.show_tutorial(m_crafting_tutorial_prompt);

            IsUnlocked = true;

            KeySpawnManager.on_key_spawned_event -= on_key_spawned_listener;
        }

        /// <summary>
        /// Keys from other groups are ignored and the listener stays attached.
        /// </summary>
        private void on_key_collected_listener(ItemCollectable item) {
            if (item.GroupId == "SuperRare") {
                SuperRareUnlocked = true;
                KeySpawnManager.on_key_collected_event -= on_key_collected_listener;

                if (on_super_rare_lock_state_changed_event != null) {
                    on_super_rare_lock_state_changed_event();
                }
            }
        }

        public static void on_before_save_listener() {
            CraftingManager.save();
        }

        /// <summary>
        /// Uses the same level &gt; 0 rule as init, so the bonus and a collected super rare key
        /// both lead to the same unlocked state and event.
        /// </summary>
        public void on_super_rare_bonus_changed_listener(int level) {
            if (level > 0) {
                SuperRareUnlocked = true;
                BonusSystem.Instance.RareKeySpawnChance.on_level_changed_event -= on_super_rare_bonus_changed_listener;

                if (on_super_rare_lock_state_changed_event != null) {
                    on_super_rare_lock_state_changed_event();
                }
            }
        }

        // --- Tutorials ---
        private void on_crafting_tutorial_prompt_dismissed() {
            // Opens the screen through the same delayed path as a button press; if it opens, the
            // flag turns the badge on.
            m_turn_on_new_badge = true;

            on_show_crafting_screen_receiver(0, null);
        }

        private void on_crafting_screen_start_tutorial_dismissed() {
            TutorialManager.Instance.show_tutorial(m_crafting_screen_boost_tutorial_prompt);
        }

        private void on_crafting_screen_boost_tutorial_dismissed() {
            s_boost_of_the_day.award_ftue_boost();
        }


        // --- Crafting Screen ---
        public void on_show_crafting_screen_receiver(int index = 0, GameObject button = null) {
            // Resets game speed first so the delayed call below runs at normal speed.
            GameSpeed.resume_default_game_speed();

            // The unlock and screen-lock checks happen 0.05 seconds later, when
            // show_crafting_screen_internal runs, not at this call.
            GameHelper.wait_to_call(this, show_crafting_screen_internal, 0.05f);
        }

        private void show_crafting_screen_internal() {
            // Returns without any change, so a pending m_turn_on_new_badge stays set for a later
            // successful open.
            if (!IsUnlocked || Menus.IsScreenLocked) {
                return;
            }

            RateUsSystem.Instance.IsEnabled = false;
            HUDManager.Instance.hide_hud();
            ShakeSystem.Instance.ShakeEnabled = false;
            AdSystemCoinDozer.Instance.disable_banner();
            PopupManager.Instance.disable_popups();

            m_crafting_screen = DialogManager.Instance.open_from_id(m_crafting_screen_id);
            // The hidden handler reverses the five disables above and clears the screen reference.
            m_crafting_screen.GetComponent<DialogBase>().on_hidden_event += on_closed_reciever;

            // WARNING -> When dialogs are destroyed, the UIScrollableBase ScrollRects are destroyed; therefore, this invalidates the cache
            // To get around this, we need to access the same instance of UIScrollableBase
            if (m_scrollable_base == null) {
                m_scrollable_base = m_crafting_screen.GetComponent<UIScrollableBase>();
                m_scrollable_base.setup();
            } else {
                m_scrollable_base.rebuild();
            }

            // The badge is shown on one opening and cleared on the next: after the first prompt is
            // dismissed the flag is true and the badge is off, so this open turns it on and saves
            // true; the following open finds it on and saves false.
            if (m_new_badge_active.Value) {
                m_new_badge_active.Value = false;
                SaveSystemHelper.save_bool(CRAFTING_NEW_BADGE_ACTIVE_SAVE_KEY, false);
            } else if (m_turn_on_new_badge) {
                m_new_badge_active.Value = true;
                SaveSystemHelper.save_bool(CRAFTING_NEW_BADGE_ACTIVE_SAVE_KEY, true);
                m_turn_on_new_badge = false;
            }

            // Hide the WelcomeBackController from showing up after transitioning to CraftingScreen w/o clicking
            SaveSystemHelper.save_bool("WelcomeBack.HasShownCraftingInfo", true);

            // Marking the first prompt shown here also counts as an unlock in init on later starts
            // and stops the key spawn listener from being attached.
            TutorialManager.Instance.set_has_been_shown(m_crafting_tutorial_prompt, true);

            bool crafting_screen_start_tutorial_shown = TutorialManager.Instance.get_has_been_shown(m_crafting_screen_start_tutorial_prompt);
            // The boost prompt is shown directly only once the start prompt has already been seen;
            // otherwise the start prompt's dismissal shows it.
            if (!crafting_screen_start_tutorial_shown) {
                TutorialManager.Instance.show_tutorial(m_crafting_screen_start_tutorial_prompt);
            } else {
                bool crafting_screen_boost_tutorial_shown = TutorialManager.Instance.get_has_been_shown(m_crafting_screen_boost_tutorial_prompt);
                if (!crafting_screen_boost_tutorial_shown) {
                    TutorialManager.Instance.show_tutorial(m_crafting_screen_boost_tutorial_prompt);
                }
            }
        }

        /// <summary>
        /// Reactivates a screen hidden by hide_crafting_screen instead of opening a second dialog;
        /// with no screen it goes through the delayed open.
        /// </summary>
        public void show_crafting_screen() {
            if (m_crafting_screen != null) {
                m_crafting_screen.SetActive(true);
            } else {
                on_show_crafting_screen_receiver();
            }
        }

        public void on_hide_crafting_screen_receiver(int index = 0, GameObject button = null) {
            close_crafting_screen();
        }

        public void hide_crafting_screen() {
            if (m_crafting_screen != null) {
                m_crafting_screen.SetActive(false);
            }
        }

        /// <summary>
        /// Raises the closed event only when a screen exists; m_crafting_screen itself is cleared
        /// by on_closed_reciever, not here.
        /// </summary>
        public void close_crafting_screen() {
            if (m_crafting_screen != null) {
                DialogManager.Instance.close(m_crafting_screen);
                on_crafting_screen_closed();
            }
        }

        /// <summary>
        /// Static so listeners can be notified without an instance.
        /// </summary>
        public static void on_crafting_screen_closed() {
            if (on_crafting_screen_closed_event != null) {
                on_crafting_screen_closed_event();
            }
        }

        private void on_closed_reciever(DialogBase dialog) {
            RateUsSystem.Instance.IsEnabled = true;
            HUDManager.Instance.show_hud();
            ShakeSystem.Instance.ShakeEnabled = true;
            AdSystemCoinDozer.Instance.enable_banner(true);
            PopupManager.Instance.enable_popups(false);

            // Clearing the reference makes CraftingScreenShowing false and lets
            // show_crafting_screen open a new dialog.
            m_crafting_screen = null;
        }

        // --- Key Spawning ---
		public void trade_gacha_for_item(int index, GameObject game_object) {
            // The callback index is cast straight to the treasure enum, so index 2 means the
            // Treasure member with value 2.
            KompuGacha.Treasure treasure = (KompuGacha.Treasure)index;
            int coin_reward;
            int amount_spent = KompuGacha.Instance.trade_for_crafting_item(treasure, out coin_reward);

            // A spend of zero or less is treated as insufficient resources: that event fires and
            // the trade event is not raised.
            if (amount_spent <= 0) {
                if (on_trade_gacha_tap_with_insufficient_resources_event != null) {
                    on_trade_gacha_tap_with_insufficient_resources_event();
                }
                return;
            }

            if (on_trade_gacha_for_item_event != null) {
                on_trade_gacha_for_item_event(treasure, coin_reward, amount_spent);
            }
        }

        // --- DEBUG / TESTING ---
        [System.Diagnostics.Conditional("DEBUG")]
        public void toggle_super_rare_unlocked() {
            // Because of the Conditional attribute, calls to this method only take effect where
            // DEBUG is defined; it flips the registry value directly and leaves every listener
            // subscription as it is.
            m_super_rare_key_unlocked.Value = !m_super_rare_key_unlocked.Value;
            if (on_super_rare_lock_state_changed_event != null) {
                on_super_rare_lock_state_changed_event();
            }
        }
    }
