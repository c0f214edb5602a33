using UnityEngine;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

/// <summary>
/// A tier groups child objectives and has its own reward, claimable once every objective is claimed
/// or pending and the tier is revealed.
/// </summary>
public class SeasonalContentObjectiveTier : MonoBehaviour, ISortable 
{
	#region Public Properties

	public static event Action on_objective_tier_claimed_event;

	/// <summary>
	/// Whether this objective tier has been claimed, but the objective display should wait to say it is claimed.
	/// </summary>
	public bool ClaimPending { get; private set; }

	/// <summary>
	/// Returns the reward given to the player when this objective tier is complete
	/// </summary>
	public RewardBase TierReward { get; private set; }

	/// <summary>
	/// Returns an array of individual objectives, that when all are complete, enables
	/// this tier of rewards.
	/// </summary>
	public SeasonalContentObjective[] Objectives { get; private set; }

	/// <summary>
	/// Returns a unique ID for this tier.
	/// </summary>
	public string UniqueID { get; private set; }
	
	/// <summary>
	/// Returns the name for this tier, to be shown to the player.
	/// </summary>
	public string DisplayName { get; private set; }

	/// <summary>
	/// Returns whether this objective tier's bonus has been collected.	
	/// </summary>
	public bool HasBeenRewarded { get; private set; }

	/// <summary>
	/// Sort order follows the largest objective requirement, computed in init; it stays 0 before
	/// init runs.
	/// </summary>
	public int SortWeight
	{
		get { return m_highest_point_requirement; }
	}
	
	public int RevealPointRequirement
	{
		get { return m_tier_reveal_points_reqs; }
	}

	public bool IsRevealed
	{
		get 
		{ 
			return MonoBehaviourSingleton<SeasonalContentManager>.Instance.SeasonalPoints >= m_tier_reveal_points_reqs;
		}
	}
	
	public string Title
	{
		get { return m_title; }
	}
	
	public string HelpText		// A tip or help text describing how to get this tier bonus
	{
		get { return m_help_text; }
	}
	
	public string SpriteName
	{
		get { return m_sprite_name; }
	}
	
	public bool SpecialFxEnabled		// Whether minigame FX will be enabled for this item
	{
		get { return m_special_fx_enabled; }
	}

	public string TierProgress
	{
		get 
		{
			int count = 0;
			
			for( int i = 0; i < Objectives.Length; ++i )
			{
				// Pending claims count as done so the tier can be claimed immediately after its
				// last objective.
				count += ( Objectives[i].HasBeenRewarded == true || Objectives[i].ClaimPending == true ? 1 : 0 );
			}

			return string.Format( "{0} / {1}", count, Objectives.Length );
		}
	}

	public float TierCompletionRatio
	{
		get
		{
			float count = 0.0f;
			
			for( int i = 0; i < Objectives.Length; ++i )
			{
				count += ( Objectives[i].HasBeenRewarded == true || Objectives[i].ClaimPending == true ? 1.0f : 0.0f );
			}
			
			// An empty objectives array gives 0/0, which is NaN, so such a tier never becomes
			// claimable.
			return ( count / (float)Objectives.Length );
		}
	}

	public bool IsClaimable
	{
		get 
		{
			// Uses Approximately to accept ratios a float rounding step below 1, e.g. 0.99999994
			// for 3/3.
			if( ( HasBeenRewarded == true ) || ( IsRevealed == false ) || ( TierCompletionRatio <= 1.0f && Mathf.Approximately( TierCompletionRatio, 1.0f ) == false ) )
			{
				return false;
			}
			
			return true;
		}
	}
	
	public bool IsComplete
	{
		get { return ( HasBeenRewarded == true || IsClaimable == true ); }
	}

	#endregion

	#region Private Data

	[SerializeField] private string m_save_key;
	[SerializeField] private string m_title;
	[SerializeField] private int m_tier_reveal_points_reqs = 0;
	[SerializeField] private string m_help_text;
	[SerializeField] private string m_sprite_name;
	[SerializeField] private bool m_special_fx_enabled = false;
	
	private int m_highest_point_requirement = 0;
	private string m_event_identifier = string.Empty;

	#endregion

	public void init( string event_identifier )
	{
		// Includes objectives on this GameObject as well as its children.
		Objectives = GetComponentsInChildren<SeasonalContentObjective>();
		TierReward = GetComponent<RewardBase>();

		for( int i = 0; i < Objectives.Length; ++i )
		{
			Objectives[i].init( event_identifier );
			// Example: requirements 50, 200, 120 leave 200.
			m_highest_point_requirement = ( m_highest_point_requirement < Objectives[i].RequiredPoints ? Objectives[i].RequiredPoints : m_highest_point_requirement );
		}
		
		m_event_identifier = event_identifier;
		
		// Same key format as objectives, so a tier and an objective must not share a save key.
		string hasBeenRewardedKey = string.Format( "{0}.{1}.HasBeenRewarded", m_event_identifier, m_save_key );
		HasBeenRewarded = SaveSystemHelper.load_bool( hasBeenRewardedKey, false );
	}
	
	public void save()
	{
		string hasBeenRewardedKey = string.Format( "{0}.{1}.HasBeenRewarded", m_event_identifier, m_save_key );
		SaveSystemHelper.save_bool( hasBeenRewardedKey, HasBeenRewarded );

		// save tier objectives.
		for( int i = 0; i < Objectives.Length; ++i )
		{
			Objectives[i].save();
		}
	}

	public void claim()
	{
		ClaimPending = true;
		
		if( on_objective_tier_claimed_event != null )
		{
			on_objective_tier_claimed_event();
		}
	}

	public void spawn_reward()
	{
		if( ClaimPending )
		{
			HasBeenRewarded = true;
			TierReward.give_reward();
			ClaimPending = false;
		}
        else
        {
            Debug.LogWarning("spawn_reward called for tier (" + Title + ") without ClaimPending being true. This should not happen. Please debug SeasonalContentObjectiveTier on: " + name);
        }
	}

	/// <summary>
	/// Clears claimed status for this tier and it's objectives. Meant for debug purposes only.
	/// </summary>
	[Conditional( "DEBUG" ), Conditional( "UNITY_EDITOR" )]
	public void debug_clear_claims()
	{
		HasBeenRewarded = false;
		ClaimPending = false;

		for( int i = 0; i < Objectives.Length; ++i )
		{
			Objectives[i].debug_clear_claim();
		}
	}
}
