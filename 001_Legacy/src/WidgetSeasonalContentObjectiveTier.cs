/*
 * Displays one objective tier in a scrolling list and lets the player claim the tier or its
 * objectives. Awake creates a fixed number of named-value slots: slot 0 mirrors the tier, and
 * slots 1 onward mirror its objectives in order. populate binds a tier, and refresh copies its
 * display and claim state into the slots. A claim press marks the tier or objective as claim
 * pending, refreshes, shows a status message and raises a static event.
 */
using System;
using UnityEngine;

public class WidgetSeasonalContentObjectiveTier : WidgetScrollable 
{
	#region Public Data

	/// <summary>
	/// Raised after each accepted claim press; the objectives screen listens for it to close once
	/// the claim limit is reached.
	/// </summary>
	public static event Action on_claim_pressed_event;

	#endregion

	#region Private Data

	/// <summary>
	/// Slot 0 and claim index 0 both refer to the tier; objective n uses slot and index n + 1.
	/// </summary>
	private const int TIER_OBJECTIVE_INDEX = 0;

	private NamedValueBool m_tier_is_revealed = null;

	private ObjectiveNamedValues[] m_named_values = null;
	
	private SeasonalContentObjectiveTier m_tier_data = null;
	
	/// <summary>
	/// Counts the slots including the tier's, so the default of 5 leaves room for four objectives.
	/// </summary>
	[SerializeField] protected int m_num_objectives = 5;

	#endregion

	public override ISortable Data
	{
		get { return m_tier_data; }
	}

	//
	// Widget Overrides
	//
	
	public override void populate( object data )
	{
		// Stops coroutines left over from earlier data when the widget is reused.
		StopAllCoroutines();
		m_tier_data = data as SeasonalContentObjectiveTier;

		if( m_tier_data == null )
		{
			// Anything that is not a tier, including null, hides the widget.
			NGUITools.SetActive( gameObject, false );
			return;
		}

		NGUITools.SetActive( gameObject, true );

		refresh();
	}

	public override void refresh()
	{
		// refresh needs a tier bound by populate and the slots created in Awake.
		int amt = m_tier_data.TierReward.get_reward_amount();
		m_tier_is_revealed.Value = m_tier_data.IsRevealed;
		m_named_values[TIER_OBJECTIVE_INDEX].RewardName.Value = m_tier_data.Title;
		// A reward of more than one item shows as, for example, "x3"; a single item shows the
		// title instead.
		m_named_values[TIER_OBJECTIVE_INDEX].RewardDescription.Value = ( amt > 1 ? string.Format( "x{0}", amt ) : m_tier_data.Title );
		m_named_values[TIER_OBJECTIVE_INDEX].RewardSpriteName.Value = m_tier_data.SpriteName;
		m_named_values[TIER_OBJECTIVE_INDEX].SpecialFxEnabled.Value = m_tier_data.SpecialFxEnabled;
		m_named_values[TIER_OBJECTIVE_INDEX].HelpText.Value = m_tier_data.HelpText;
		m_named_values[TIER_OBJECTIVE_INDEX].HasHelpText.Value = string.IsNullOrEmpty( m_tier_data.HelpText ) == false;
		m_named_values[TIER_OBJECTIVE_INDEX].CurrentProgress.Value = m_tier_data.TierProgress;
		m_named_values[TIER_OBJECTIVE_INDEX].CurrentProgressPercent.Value = m_tier_data.TierCompletionRatio;
		// For the tier slot, RequiredPoints holds the reveal requirement rather than an
		// objective's point target.
		m_named_values[TIER_OBJECTIVE_INDEX].RequiredPoints.Value = m_tier_data.RevealPointRequirement;
		m_named_values[TIER_OBJECTIVE_INDEX].IsClaimable.Value = m_tier_data.IsClaimable;
		m_named_values[TIER_OBJECTIVE_INDEX].IsClaimPending.Value = m_tier_data.ClaimPending;
		// A pending claim counts as claimed, so the slot reads as claimed as soon as claim() runs,
		// before spawn_reward.
		m_named_values[TIER_OBJECTIVE_INDEX].HasClaimed.Value = ( m_tier_data.HasBeenRewarded == true || m_tier_data.ClaimPending == true );
		m_named_values[TIER_OBJECTIVE_INDEX].IsComplete.Value = m_tier_data.IsComplete;

		for( int i = 0; i < m_tier_data.Objectives.Length; ++i )
		{
			int NV_INDEX = i + 1;

			// Objectives past the last slot are not shown; with the default five slots, the fifth
			// objective is skipped.
			if( !m_named_values.is_index_valid( i + 1 ) )
			{
				break;
			}

			if( m_named_values.is_index_valid( NV_INDEX ) )
			{
				SeasonalContentObjective objective = m_tier_data.Objectives[i];
				amt = objective.Reward.get_reward_amount();

				m_named_values[NV_INDEX].RewardName.Value = objective.Title;
				m_named_values[NV_INDEX].RewardDescription.Value = ( amt > 1 ? string.Format( "x{0}", amt ) : objective.Title );
				m_named_values[NV_INDEX].RewardSpriteName.Value = objective.SpriteName;
				m_named_values[NV_INDEX].SpecialFxEnabled.Value = objective.SpecialFxEnabled;
				m_named_values[NV_INDEX].HelpText.Value = objective.HelpText;
				m_named_values[NV_INDEX].HasHelpText.Value = string.IsNullOrEmpty( objective.HelpText ) == false;
				m_named_values[NV_INDEX].RequiredPoints.Value = objective.RequiredPoints;
				m_named_values[NV_INDEX].CurrentProgress.Value = objective.Progress; 
				m_named_values[NV_INDEX].CurrentProgressPercent.Value = objective.CompletionRatio;
				m_named_values[NV_INDEX].IsClaimable.Value = objective.IsClaimable;
				m_named_values[NV_INDEX].IsClaimPending.Value = objective.ClaimPending;
				m_named_values[NV_INDEX].HasClaimed.Value = ( objective.HasBeenRewarded == true || objective.ClaimPending == true );
				// An objective shows as complete only while its tier is revealed, even if enough
				// points are already held.
				m_named_values[NV_INDEX].IsComplete.Value = ( m_tier_data.IsRevealed == true && ( objective.IsClaimable == true || objective.HasBeenRewarded == true ) ); 
			}
		}
	}

	//
	// MonoBehaviour Methods
	//

	protected virtual void Awake()
	{	// N.B : WidgetScrollable.on_click() will handle the on_click_callback_receiver
		// Each widget registers under its own identifier, so claim buttons in different widgets
		// reach their own handler.
		DefaultCallbackRegistry.Instance.register_callback( string.Format( "SeasonalContentObjective.{0}.on_claim_pressed_receiver", m_widget_identifier ), new CallbackRegistryDelegate( on_claim_pressed_receiver ) );

		m_tier_is_revealed = NamedValueRegistry.Root.set_bool( "SeasonalContentObjective." + m_widget_identifier + ".IsRevealed", false );

		m_named_values = new ObjectiveNamedValues[m_num_objectives];
		
		for( int i = 0; i < m_num_objectives; ++i )
		{
			// The key prefix uses two digits per slot; for widget "A", slot 3 gives
			// "SeasonalContentObjective.A.Objective03.".
			m_named_values[i] = new ObjectiveNamedValues( string.Format( "SeasonalContentObjective.{0}.Objective{1:00}.", m_widget_identifier, i ) );
		}
	}

	//
	// Event Handlers
	//
	
	private void on_claim_pressed_receiver( int index_in, GameObject object_in )
	{
		// Claims are ignored once the event's claim limit is reached, the same check the
		// objectives screen uses to close itself.
		if( MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentSeasonalContent != null && MonoBehaviourSingleton<SeasonalContentManager>.Instance.CurrentSeasonalContent.IsMaxClaimLimitReached == true )
		{
			return;
		}
		
		RewardBase reward;
		string rewardName = m_tier_data.Title;

		if( index_in == TIER_OBJECTIVE_INDEX )
		{
			// claim only marks the tier as pending; the reward itself is given later through
			// spawn_reward.
			m_tier_data.claim();
			reward = m_tier_data.TierReward;
		}
		else
		{
			// Button index n maps to objective n - 1, and an index outside the objectives is
			// ignored without claiming.
			index_in--;
			
			if( m_tier_data.Objectives.is_index_valid( index_in ) == false )
			{
				return;
			}
			
			m_tier_data.Objectives[index_in].claim();
			reward = m_tier_data.Objectives[index_in].Reward;
			rewardName = m_tier_data.Objectives[index_in].Title;
		}

		int amt = reward.get_reward_amount();
		// The slots are refreshed before the message, so they already show the pending claim; the
		// message reads, for example, "+ 3 " followed by the claimed title.
		refresh();
		StatusMessage.show_message( "+ " + amt + " " + rewardName );

		if( on_claim_pressed_event != null )
		{
			on_claim_pressed_event();
		}
	}

	private struct ObjectiveNamedValues
	{
		public NamedValueString RewardName;
		public NamedValueString RewardDescription;
		public NamedValueString RewardSpriteName;
		public NamedValueBool SpecialFxEnabled;
		public NamedValueString HelpText;
		public NamedValueBool HasHelpText;
		public NamedValueInt RequiredPoints;
		public NamedValueString CurrentProgress;
		public NamedValueFloat CurrentProgressPercent;
		public NamedValueBool IsComplete;
		public NamedValueBool IsClaimable;
		public NamedValueBool IsClaimPending;
		public NamedValueBool HasClaimed;
		
		/// <summary>
		/// Registers one named value per field, keyed by base_identifier followed by the field
		/// name.
		/// </summary>
		public ObjectiveNamedValues( string base_identifier )
		{
			RewardName = NamedValueRegistry.Root.set_string( base_identifier + "RewardName" );
			RewardDescription = NamedValueRegistry.Root.set_string( base_identifier + "RewardDescription" );
			RewardSpriteName = NamedValueRegistry.Root.set_string( base_identifier + "RewardSpriteName" );
			SpecialFxEnabled = NamedValueRegistry.Root.set_bool( base_identifier + "SpecialFxEnabled" );
			HelpText = NamedValueRegistry.Root.set_string( base_identifier + "HelpText" );
			HasHelpText = NamedValueRegistry.Root.set_bool( base_identifier + "HasHelpText" );
			RequiredPoints = NamedValueRegistry.Root.set_int( base_identifier + "RequiredPoints" );
			CurrentProgress = NamedValueRegistry.Root.set_string( base_identifier + "CurrentProgress" );
			CurrentProgressPercent = NamedValueRegistry.Root.set_float( base_identifier + "CurrentProgressPercent" );
			IsComplete = NamedValueRegistry.Root.set_bool( base_identifier + "IsComplete" );
			IsClaimable = NamedValueRegistry.Root.set_bool( base_identifier + "IsClaimable" );
			IsClaimPending = NamedValueRegistry.Root.set_bool( base_identifier + "IsClaimPending" );
			HasClaimed = NamedValueRegistry.Root.set_bool( base_identifier + "HasClaimed" );
		}
	}
}
