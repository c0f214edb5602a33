using UnityEngine;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

/// <summary>
/// One claimable objective within a tier. Its rewarded flag persists per event, so the same save
/// key can be reused across events.
/// </summary>
public class SeasonalContentObjective : MonoBehaviour 
{
	public static event Action on_objective_claimed_event;
	
	#region Public Properties

	/// <summary>
	/// Whether this objective has been claimed, but the objective display should wait to say it is claimed.
	/// </summary>
	public bool ClaimPending { get; private set; }

	/// <summary>
	/// Whether this objective has been rewarded. This represents the final claim state of the objective 
	/// as in that the player claimed and the reward has been awarded.
	/// </summary>
	public bool HasBeenRewarded { get; private set; }

	public string Title
	{
		get { return m_display_name; }
	}

	public string HelpText				// A tip or help text describing how to get this objective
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

	public int RequiredPoints
	{
		get { return m_points_req; }
	}

	public bool IsClaimable
	{
		get 
		{ 
			// Reads the player's resource balance, while CompletionRatio and Progress read the
			// manager's SeasonalPoints, so the two sources must agree.
			if( ( HasBeenRewarded == true ) || ( MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount( PlayerResourceType.SeasonalPoints ) < m_points_req ) )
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

	public float CompletionRatio
	{
		get 
		{ 
			// Example: 150 points against 100 required gives 1.5, clamped to 1. A zero requirement
			// divides to infinity (clamped to 1) or NaN when points are also zero.
			float ratio = ( (float)MonoBehaviourSingleton<SeasonalContentManager>.Instance.SeasonalPoints / (float)m_points_req );

			if( ratio > 1.0f )
			{
				ratio = 1.0f;
			}

			return ratio;
		}
	}

	public string Progress 
	{
		get { return string.Format( "{0} / {1}", MonoBehaviourSingleton<SeasonalContentManager>.Instance.SeasonalPoints, m_points_req ); }
	}

	public RewardBase Reward
	{
		get { return m_reward; }
	}

	#endregion

	#region Private Data
	
	[SerializeField] private string m_save_key;
	[SerializeField] private string m_display_name;
	[SerializeField] private int m_points_req;
	[SerializeField] private string m_help_text;
	[SerializeField] private string m_sprite_name;
	[SerializeField] private bool m_special_fx_enabled = false;

	private RewardBase m_reward;
	private string m_event_identifier = string.Empty;

	#endregion
	
	public void init( string event_identifier )
	{
		m_reward = GetComponent<RewardBase>();
		m_event_identifier = event_identifier;
		
		// Key example: "Winter.obj3.HasBeenRewarded"; must match the format in save() exactly or
		// the flag is lost.
		string key = string.Format( "{0}.{1}.HasBeenRewarded", m_event_identifier, m_save_key );
		HasBeenRewarded = SaveSystemHelper.load_bool( key, false );
	}

	public void save()
	{
		string hasBeenRewardedKey = string.Format( "{0}.{1}.HasBeenRewarded", m_event_identifier, m_save_key );
		SaveSystemHelper.save_bool( hasBeenRewardedKey, HasBeenRewarded );
	}

	/// <summary>
	/// Claiming only marks the objective pending; the reward is granted later by spawn_reward so
	/// the display can delay showing it as claimed.
	/// </summary>
	public void claim()
	{
		ClaimPending = true;
		
		if( on_objective_claimed_event != null )
		{
			on_objective_claimed_event();
		}
	}

	public void spawn_reward()
	{
		// HasBeenRewarded is set before give_reward so a reentrant check during the grant already
		// sees the objective as rewarded.
		if( ClaimPending )
		{
			HasBeenRewarded = true;
			Reward.give_reward();
			ClaimPending = false;
		}
        else
        {
            Debug.LogWarning("spawn_reward called for objective (" + Title + ") without ClaimPending being true. This should not happen. Please debug SeasonalContentObjective on: " + name);
        }
    }

	/// <summary>
	/// Clears claimed status from objective. Meant for debug purposes only.
	/// </summary>
	[Conditional( "DEBUG" ), Conditional( "UNITY_EDITOR" )]
	public void debug_clear_claim()
	{
		HasBeenRewarded = false;
		ClaimPending = false;
	}
}
