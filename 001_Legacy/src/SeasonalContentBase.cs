/*
 * Base component for one seasonal event theme. init takes the reward-base object listed for the
 * running app type and pulls the objective tiers and minigame rewards from it.
 * open_reward_minigame disables popups, clears the pending drop list and opens the reward-hunt
 * dialog. close_reward_minigame closes that dialog, re-enables popups and starts a coroutine that
 * gives each queued reward after a delay. drop_objective_rewards spawns the pending tier and
 * objective rewards. When the pending amount has reached the limit, it first shows a dozer-full
 * dialog that offers a coin-wall purchase, and it spawns only after that dialog is hidden.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class can be implemented to enable seasonal content.  It defines the rewards and objectives for the seasonal
/// collection and kicks off the minigame screen among other things.
/// </summary>
public abstract class SeasonalContentBase : MonoBehaviour
{
	/// <summary>
	/// {0} is filled with the ThemeType name, so each theme keeps its own tutorial-shown flag.
	/// </summary>
	private const string SEASONAL_CONTENT_BUTTON_TUTORIAL_SAVE_KEY = "SeasonalContentBase.{0}.ButtonTutorialShown"; 
	
   [SerializeField] private string m_holiday_name;
   [SerializeField] private string m_prize_spawn_text;
   [SerializeField] private SeasonalContentThemeType m_theme_type;
   [SerializeField] private GameObject m_seasonal_prize;
   [SerializeField] private GameObject m_screen_seasonal_content_reward_hunt;

   [SerializeField] protected UIAtlas m_event_atlas;
   [SerializeField] protected string m_point_sprite_name;
   [SerializeField] protected Texture m_seasonal_coin_object_texture;
   [SerializeField] protected string m_seasonal_prize_sprite_name;
   [SerializeField] protected string m_seasonal_coin_name = "Seasonal";
   [SerializeField] protected string m_seasonal_prize_name = "Seasonal";
   [SerializeField] protected string m_seasonal_objectives_screen_title = "Seasonal Prizes";
   /// <summary>
   /// Compared against TotalPendingClaims, which sums reward amounts rather than counting claims.
   /// For example, two pending objectives worth 12 and 8 reach the default of 20.
   /// </summary>
   [SerializeField] private int m_pending_claim_limit_for_full_dozer = 20;
  
   /// <summary>
   /// Waited before every spawn, including the first, in both drop coroutines.
   /// </summary>
   [SerializeField] private float m_delay_in_seconds_between_reward_drops = 0.5f;

	/// <summary>
	/// When is_null_or_empty reports this list empty, is_valid_for_machine accepts every machine.
	/// </summary>
	[SerializeField]
	protected List<MachineNames> m_available_machines = new List<MachineNames>
	{
		MachineNames.RedBrick,
		MachineNames.Jackpot,
		MachineNames.Haunted,
		MachineNames.Pirates
	};

	/// <summary>
	/// Set this to empty to make EventIdentifier fall back to the theme name.
	/// </summary>
	[SerializeField]
	private string m_event_identifier_variable_key = "SeasonalContent.Details.StartDate";

	/// <summary>
	/// Parallel to m_project_reward_bases: the index of the running AppType here selects the reward
	/// base at the same index there.
	/// </summary>
	[HideInInspector, SerializeField] private List<AppType> m_project_types = new List<AppType>();
	[HideInInspector, SerializeField] private List<GameObject> m_project_reward_bases = new List<GameObject>();
	
	protected GameObject m_seasonal_content_dialog;
	protected GameObject m_dozer_full_dialog;
   /// <summary>
   /// Created only in init when a reward base is found, cleared on each open_reward_minigame, and
   /// walked by the minigame drop coroutine.
   /// </summary>
   protected List<RewardBase> m_rewards_to_drop;
   private SeasonalContentMiniGameRewards m_mini_game_rewards;
	private UIOverrideSettings m_override_settings;
   
   /// <summary>
   /// Stays unset until init finds a reward base; TotalPendingClaims, HasClaimableReward, the drop
   /// coroutine and save_game_state all iterate it.
   /// </summary>
   public SeasonalContentObjectiveTier[] Tiers { get; private set; }
   public bool RewardsAreSpawning { get; private set; }

   public string SeasonalObjectiveScreenTitle
   {
      get { return m_seasonal_objectives_screen_title; }
   }

	public string SeasonalContentButtonTutorialSaveKey
	{
		get { return string.Format(SEASONAL_CONTENT_BUTTON_TUTORIAL_SAVE_KEY, ThemeType); }
	}
	
	public GameObject SeasonalContentDialog
	{
		get { return m_seasonal_content_dialog; }
	}

   public int MiniGameRewardCount
   {
      // Always counts the active event rewards, even when CurrentMiniGameRewards would pick the
      // finished set.
      get { return m_mini_game_rewards.ActiveEventRewards.Length; }
   }

   public string HolidayName { get { return m_holiday_name; } }
   public string PrizeSpawnText { get { return m_prize_spawn_text; } }
   public SeasonalContentThemeType ThemeType { get { return m_theme_type; } }
   public GameObject SeasonalPrize { get { return m_seasonal_prize; } }
   public UIAtlas Atlas { get { return m_event_atlas; } }
   public string PointSpriteName { get { return m_point_sprite_name; } }
   public string PrizeSpriteName { get { return m_seasonal_prize_sprite_name; } }
   public string SeasonalCoinName { get { return m_seasonal_coin_name; } }
   public Texture SeasonalCoinObjectTexture { get { return m_seasonal_coin_object_texture; } }
   public string SeasonalPrizeName { get { return m_seasonal_prize_name; } }
   public bool IsMyThemeActive {  get { return ThemeType == MonoBehaviourSingleton<SeasonalContentManager>.Instance.ActiveTheme; } }
   /// <summary>
   /// When the manager's active theme is a different one, the finished event's rewards are used
   /// instead.
   /// </summary>
   protected RewardBase[] CurrentMiniGameRewards { get { return IsMyThemeActive ? m_mini_game_rewards.ActiveEventRewards : m_mini_game_rewards.FinishedEventRewards; } }

   public int TotalPendingClaims
   {
      get
      {
         // Adds reward amounts, not claim counts. For example, a pending tier worth 5 plus one
         // pending objective worth 3 gives 8.
         int total_pending_claims = 0;
         for (int i = 0; i < Tiers.Length; i++)
         {
            SeasonalContentObjectiveTier tier = Tiers[i];
            if (tier.ClaimPending)
            {
               total_pending_claims += tier.TierReward.get_reward_amount(0);
            }

            for (int j = 0; j < tier.Objectives.Length; j++)
            {
               if (tier.Objectives[j].ClaimPending)
               {
                  total_pending_claims += tier.Objectives[j].Reward.get_reward_amount(0);
               }
            }
         }

         return total_pending_claims;
      }
   }

   public bool HasClaimableReward
   {
      get
      {
         // Returns on the first tier or objective that is claimable but not yet pending; returns
         // false when there are no tiers.
         for (int i = 0; i < Tiers.Length; i++)
         {
            SeasonalContentObjectiveTier tier = Tiers[i];
            if (tier.IsClaimable && !tier.ClaimPending)
            {
               return true;
            }

            for (int j = 0; j < tier.Objectives.Length; j++)
            {
               SeasonalContentObjective objective = tier.Objectives[j];
               if (objective.IsClaimable && !objective.ClaimPending)
               {
                  return true;
               }
            }
         }

         return false;
      }
   }

   /// <summary>
   /// Uses the same threshold that drop_objective_rewards checks before showing the dozer-full
   /// dialog.
   /// </summary>
   public bool IsMaxClaimLimitReached { get { return TotalPendingClaims >= m_pending_claim_limit_for_full_dozer; } }
	public UIOverrideSettings UIOverrideSettings { get { return m_override_settings; } }

	public virtual string EventIdentifier
	{
		get
		{
			// With no key configured, the theme name itself identifies the event.
			if (string.IsNullOrEmpty(m_event_identifier_variable_key))
			{
				return ThemeType.ToString();
			}

			// This is to handle transitioning events when the event is stepping our in advance.
			return ABVariables.get_string(m_event_identifier_variable_key, ThemeType.ToString());
		}
	}

	public virtual void init()
	{
		// The running app type must be listed at the same index as its reward base in the parallel
		// list.
		int project = m_project_types.IndexOf(Platforms.AppType);
		GameObject project_reward_base = m_project_reward_bases[project];

		if (project_reward_base != null)
		{
			// The drop list and the tiers are set only when a reward base exists for this app
			// type.
			m_rewards_to_drop = new List<RewardBase>();
			Tiers = project_reward_base.GetComponentsInChildren<SeasonalContentObjectiveTier>();
			for (int i = 0; i < Tiers.Length; i++)
			{
				Tiers[i].init(EventIdentifier);
			}
		}

		// This is skipped when project_reward_base is null; rewards
		// and tiers come from the same object.
		m_mini_game_rewards = project_reward_base != null ? project_reward_base.GetComponent<SeasonalContentMiniGameRewards>() : null;
		// The override settings come from this GameObject, not from the reward base.
		m_override_settings = GetComponent<UIOverrideSettings>();
	}

   public virtual GameObject open_reward_minigame()
   {
      MonoBehaviourSingleton<PopupManager>.Instance.disable_popups();
      // Clearing here keeps rewards queued by an earlier run from being dropped again when this
      // minigame closes.
      m_rewards_to_drop.Clear();
		
		// The holiday name is passed as the dialog title.
		m_seasonal_content_dialog = MonoBehaviourSingleton<DialogManager>.Instance.open_from_prefab(m_screen_seasonal_content_reward_hunt, new Dictionary<DialogParamType, object>(){{DialogParamType.Title, HolidayName}});
	   // Runs after m_seasonal_content_dialog is assigned, so overrides can use the opened dialog.
	   on_after_reward_minigame_opened();
      return m_seasonal_content_dialog;
   }
	
	public virtual GameObject open_objectives_screen()
	{
		// Save the ftue that this screen has been shown;
		SaveSystemHelper.save_bool(SeasonalContentButtonTutorialSaveKey, true);
		
		// Marks the button tutorial as shown before the objectives dialog opens.
		return MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(MonoBehaviourSingleton<SeasonalContentManager>.Instance.ObjectivesScreenResourceID, null);
	}

	protected virtual void on_after_reward_minigame_opened()
	{
	}
	
	public virtual void close_reward_minigame(int total_seasonal_points_awarded)
	{
		// The dialog is closed first; the drop coroutine then spawns rewards over the following
		// frames.
		MonoBehaviourSingleton<DialogManager>.Instance.close(m_seasonal_content_dialog);
		MonoBehaviourSingleton<PopupManager>.Instance.enable_popups(false);

      StartCoroutine(drop_minigame_rewards_coroutine());
		
		// Send Analytics
		if (on_seasonal_minigame_completed_event != null)
		{
		   // Arguments are the theme name, the fixed source label "MiniGame" and the points
		   // awarded.
		   on_seasonal_minigame_completed_event(m_theme_type.ToString(), "MiniGame", total_seasonal_points_awarded);
		}
	}
	
	// Sent when the reward hunt minigame is closed.
	public static Action<string, string, int> on_seasonal_minigame_completed_event;
	public static Action on_minigame_rewards_spawn_completed_event = null;

	// This event will be sent after the prize has been opened as the prize will be initiated last so the order
	// of events is proper for analytics.
	public static Action<string, string, string, int> on_objective_reward_spawned_event;

   private IEnumerator drop_minigame_rewards_coroutine()
   {
      YieldInstruction delay_between_spawns = new WaitForSeconds(m_delay_in_seconds_between_reward_drops);
      foreach (RewardBase reward in m_rewards_to_drop)
      {
         // Each reward waits one delay before it is given, so 4 rewards at 0.5 s finish after 2 s.
         // An empty list raises the completion event at once.
         yield return delay_between_spawns;
         reward.give_reward(0);
      }

      if (on_minigame_rewards_spawn_completed_event != null)
      {
         on_minigame_rewards_spawn_completed_event();
      }
   }

   public void drop_objective_rewards()
   {
      // Does nothing when no reward amount is pending.
      if (TotalPendingClaims <= 0)
      {
         return;
      }

      if (TotalPendingClaims >= m_pending_claim_limit_for_full_dozer)
      {
         // The purchase callback is registered before the dialog opens, and the rewards drop only
         // once the dialog's hidden event fires, whether or not the coin wall was bought.
         DefaultCallbackRegistry.Instance.register_callback("DozerFull.OnPurchaseCoinWall", on_purchase_coin_wall_clicked_reciever);
			m_dozer_full_dialog = MonoBehaviourSingleton<DialogManager>.Instance.open_from_id(MonoBehaviourSingleton<SeasonalContentManager>.Instance.PopUpDozerFullResourceID, null);
			m_dozer_full_dialog.GetComponent<DialogBase>().on_hidden_event += on_dozer_full_closed_reciever;
      }
      else
      {
         StartCoroutine(drop_objective_rewards_coroutine());
      }
   }

   private void on_purchase_coin_wall_clicked_reciever(int index, GameObject button)
   {
      // If enough premium currency is held, the cost is removed, the walls are raised one second
      // later through wait_to_call, and the dozer-full dialog is closed. Otherwise the
      // not-enough-currency dialog opens and the dozer-full dialog stays up.
      int coin_wall_cost = ABVariables.PREMIUM_CURRENCY_COST_COIN_WALL.Value;
      if (MonoBehaviourSingleton<PlayerResourceManager>.Instance.has_amount(PlayerResourceType.PremiumCurrency, coin_wall_cost))
      {
         MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(PlayerResourceType.PremiumCurrency, coin_wall_cost, PlayerResourceChangeType.ActivateBonusItem, null, "CoinWallSeasonalContent");
         GameHelper.wait_to_call(this, MachineProxy.CurrentMachine.raise_walls, 1.0f, false);
         MonoBehaviourSingleton<DialogManager>.Instance.close(m_dozer_full_dialog);
      }
      else
      {
         MonoBehaviourSingleton<NotEnoughCurrencyDialogManager>.Instance.open_not_enough_currency_dialog(NotEnoughCurrencyDialogManager.CurrencyType.Premium, "CoinWallSeasonalContent", coin_wall_cost, true, null);
      }
   }

   private void on_dozer_full_closed_reciever(DialogBase dialog)
   {
      // Unsubscribing and unregistering here lets the next full-dozer case register the handler
      // and callback again without duplicates.
      dialog.on_hidden_event -= on_dozer_full_closed_reciever;
      DefaultCallbackRegistry.Instance.unregister_callback("DozerFull.OnPurchaseCoinWall");
      StartCoroutine(drop_objective_rewards_coroutine());
   }

   private IEnumerator drop_objective_rewards_coroutine()
   {
      // RewardsAreSpawning stays true for the whole run, including the waits, and is cleared only
      // after the state is saved.
      RewardsAreSpawning = true;
      YieldInstruction delay_between_spawns = new WaitForSeconds(m_delay_in_seconds_between_reward_drops);
      for (int i = 0; i < Tiers.Length; i++)
      {
         SeasonalContentObjectiveTier tier = Tiers[i];

         // Within each tier, the objective rewards spawn before the tier's own reward. Items
         // already rewarded or not pending are skipped without a wait.
         for (int j = 0; j < tier.Objectives.Length; j++)
         {
            SeasonalContentObjective objective = tier.Objectives[j];
            if (!objective.ClaimPending || objective.HasBeenRewarded)
            {
               continue;
            }

            yield return delay_between_spawns;
            objective.spawn_reward();

            if (on_objective_reward_spawned_event != null)
            {
               // The label uses 1-based tier and objective numbers; for example, i = 1 and j = 0
               // give "2.1".
               on_objective_reward_spawned_event(ThemeType.ToString(),
                  string.Format("{0}.{1}", i + 1, j + 1),
                  objective.Reward.NameSingular,
                  objective.Reward.get_reward_amount(0));
            }
         }

         if (tier.ClaimPending && !tier.HasBeenRewarded)
         {
            yield return delay_between_spawns;
            tier.spawn_reward();

            if (on_objective_reward_spawned_event != null)
            {
               on_objective_reward_spawned_event(ThemeType.ToString(),
                  string.Format("{0}.0", i + 1),
                  tier.TierReward.NameSingular,
                  tier.TierReward.get_reward_amount(0));
            }
         }
      }

      save_game_state();
      RewardsAreSpawning = false;
	}

	public virtual void load_game_state()
	{	
	}

   public virtual void save_game_state()
   {
      // Requires Tiers to be set by init; each tier saves its own state.
      for (int i = 0; i < Tiers.Length; i++)
      {
         Tiers[i].save();
      }
   }

   public bool is_valid_for_machine(MachineNames machine)
   {
      return m_available_machines.is_null_or_empty() || m_available_machines.Contains(machine);
   }

   public bool is_valid_for_machine(string machine)
   {
      MachineNames parsedMachine;
      try
      {
         // Enum.Parse throws on an unknown name, which is caught here and reported as not valid.
         // It also accepts numeric strings.
         parsedMachine = (MachineNames)Enum.Parse(typeof(MachineNames), machine);
      }
      catch (Exception)
      {
         return false;
      }
      return is_valid_for_machine(parsedMachine);
   }
}
