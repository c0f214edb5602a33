/*
 * Runs a reward hunt minigame for a seasonal event. The event's minigame rewards are shuffled
 * across slots, the player reveals slots, and revealed rewards are queued for dropping when the
 * game closes. Per-slot state is published as named values: which reward each slot shows, each
 * reward's amount and whether each slot is revealed. save_game_state and load_game_state persist
 * the layout of an open game, so the next open_reward_minigame can resume it, and
 * close_reward_minigame discards it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SeasonalContentRewardHunt : SeasonalContentBase
{
	#region Public Properties

	public bool ArePrizesRemaining
	{
		get 
		{ 
			// True while at least one slot is still hidden; with no slots it is false.
			foreach( NamedValueBool nv in m_reward_displayed )
			{
				if( nv.Value == false )
				{
					return true;
				}
			}
			
			return false;
		}
	}

	public bool IsAwaitingClaim { get; set; }

	#endregion

	#region Private Data

	private const string SEASONAL_CONTENT_USE_SAVED_VALUES_SAVE_KEY = "SeasonalContentRewardHunt.UseSavedValues";
	private const string SEASONAL_CONTENT_INDEX_LIST_SAVE_KEY = "SeasonalContentRewardHunt.IndexList";
	private const string SEASONAL_CONTENT_REWARDS_REVEALED_LIST_SAVE_KEY = "SeasonalContentRewardHunt.RewardsRevealedList";
	private const string SEASONAL_CONTENT_AWAITING_CLAIM_STATE_SAVE_KEY = "SeasonalContentRewardHunt.AwaitingClaim";

	/// <summary>
	/// The active index, displayed and randomized lists are indexed by slot, while the amounts list
	/// is indexed by reward in CurrentMiniGameRewards order.
	/// </summary>
	private List<NamedValueInt> m_reward_type_active_index;
	private List<NamedValueInt> m_reward_type_amounts;
	private List<NamedValueBool> m_reward_displayed;
	private List<int> m_randomized_indexes;
	
	/// <summary>
	/// True from the moment a game opens until it closes; it decides whether save_game_state writes
	/// the layout.
	/// </summary>
	private bool m_use_saved_values = false;
	/// <summary>
	/// These hold comma-terminated reward indexes and one '1' or '0' per slot; for three slots with
	/// only the first revealed they read "2,0,1," and "100".
	/// </summary>
	private string m_saved_index_list = string.Empty;
	private string m_saved_reveal_state = string.Empty;

	#endregion
	
	//
	// SeasonalContentBase implementation
	//
	
	public override void init()
	{
		base.init();
		
		m_reward_type_active_index = new List<NamedValueInt>( MiniGameRewardCount );
		m_reward_type_amounts = new List<NamedValueInt>( MiniGameRewardCount );
		m_reward_displayed = new List<NamedValueBool>( MiniGameRewardCount );
		m_randomized_indexes = new List<int>( MiniGameRewardCount );
		
		for( int i = 0; i < MiniGameRewardCount; ++i )
		{
			// Starts as the order 0..n-1, so before any shuffle slot i shows reward i.
			m_randomized_indexes.Add( i );
			m_reward_type_active_index.Add( NamedValueRegistry.Root.set_int( string.Format( "SeasonalContentRewardHunt.Item{0}.RewardIndex", i ), i ) );
			m_reward_type_amounts.Add( NamedValueRegistry.Root.set_int( string.Format( "SeasonalContentRewardHunt.Reward{0}.Amount", i ), 0 ) );
			m_reward_displayed.Add( NamedValueRegistry.Root.set_bool( string.Format( "SeasonalContentRewardHunt.Item{0}.RewardDisplayed", i ), false ) );
		}

		// Publishes the replay cost for display; attempt_play_on_purchase reads the value again
		// when it charges.
		NamedValueRegistry.Root.set_int( "SeasonalContentRewardHunt.ReplayPremiumCurrencyCost", ABVariables.SEASONAL_CONTENT_REWARD_HUNT_REPLAY_PREMIUM_CURRENCY_COST.Value );
	}
	
	public override GameObject open_reward_minigame()
	{
		for( int i = 0; i < MiniGameRewardCount; ++i )
		{
			// Amounts follow reward order, not slot order, and are refreshed on every open.
			m_reward_type_amounts[i].Value = CurrentMiniGameRewards[i].get_reward_amount();
		}

		// The saved layout is restored only when a game was left open and a layout string is held;
		// otherwise a fresh shuffle starts with every slot hidden.
		if( m_use_saved_values == true && m_saved_index_list != string.Empty )
		{
			setup_saved_game();
		}
		else
		{
			setup_random_game();
		}
		
		// Marks a game as in progress, so the next save_game_state records its layout for
		// resuming.
		m_use_saved_values = true;
		
		return base.open_reward_minigame();
	}

	protected override void on_after_reward_minigame_opened()
	{
		DialogSeasonalContentRewardHunt hunt_dialog = m_seasonal_content_dialog.GetComponent<DialogSeasonalContentRewardHunt>();
		
		if( hunt_dialog != null )
		{
			hunt_dialog.setup_game_state( this );
		}
		else
		{
            Debug.LogWarning("on_after_reward_minigame_opened called but DialogSeasonalContentRewardHunt is null. This will prevent existing Reward Hunts from being closed properly. Please make sure DialogSeasonalContentRewardHunt exists and is not null.");
        }

		base.on_after_reward_minigame_opened();
	}
	
	public override void close_reward_minigame( int total_seasonal_points_awarded )
	{
		// These are cleared before the drop loop, which reads only the slot lists; those still
		// hold the layout of the game that just ended.
		m_use_saved_values = false;
		m_saved_index_list = string.Empty;
		m_saved_reveal_state = string.Empty;
		
		// For any unclaimed ( revealed ) rewards ( unclaimed rewards will show in the minigame ), give them to the player 
		// exception : dosh, rupee, seasonal points get credited the value
		for( int i = 0; i < MiniGameRewardCount; ++i )
		{
			if( m_reward_displayed[i].Value == true )
			{
				// A slot maps to its reward through m_randomized_indexes, so slot 0 holding index
				// 2 drops CurrentMiniGameRewards[2].
				RewardBase reward = CurrentMiniGameRewards[m_randomized_indexes[i]];

				if( reward is RewardCoin || reward is RewardDozerDollar || reward is RewardSeasonalPoints )
				{
					continue;
				}
				
				m_rewards_to_drop.Add( reward );
			}
		}

		base.close_reward_minigame( total_seasonal_points_awarded );
	}

	//
	// SeasonalContentRewardHunt Methods
	//
	
	/// <summary>
	/// Shuffles the indexes of the rewards and populates them in a list
	/// the positions of the items in the hunt will refer to.
	/// </summary>
	private void setup_random_game()
	{
		m_randomized_indexes.shuffle();
		IsAwaitingClaim = false;

		for( int i = 0; i < m_reward_type_active_index.Count; ++i )
		{	// reset shuffled ( shown ) rewards, and reset whether they are displayed.
			m_reward_type_active_index[i].Value = m_randomized_indexes[i];
			m_reward_displayed[i].Value = false;
		}
	}
	
	/// <summary>
	/// Sets up the game using the saved values
	/// </summary>
	private void setup_saved_game()
	{
		// The trailing comma leaves an empty last entry, which is never parsed because the loop
		// stops at the slot count. Both strings must hold at least one entry per slot.
		string[] saved_index_strings = m_saved_index_list.Split( new char[]{ ',' } );

		// rebuild index list from last play
		for( int i = 0; i < m_randomized_indexes.Count; ++i )
		{
			m_randomized_indexes[i] = int.Parse( saved_index_strings[i] );
		}

		char[] saved_reveal_chars = m_saved_reveal_state.ToCharArray();

		// now assign saved evaluated indexes to the active rewards array.
		for( int i = 0; i < m_reward_type_active_index.Count; ++i )
		{	// reset shuffled ( shown ) rewards, and reset whether they are revealed.
			m_reward_type_active_index[i].Value = m_randomized_indexes[i];
			// Any character other than '1' restores the slot as hidden.
			m_reward_displayed[i].Value = ( saved_reveal_chars[i] == '1' );
		}
	}
	
	public RewardBase get_revealed_reward( int index )
	{
		// Returns null for an out-of-range slot or one not yet revealed.
		if( m_reward_displayed.is_index_valid( index ) == true && m_reward_displayed[index].Value == true )
		{
			return CurrentMiniGameRewards[m_randomized_indexes[index]];
		}
		
		return null;
	}
	
	public void set_reward_displayed( int index, bool value )
	{
		// The index must be a valid slot, from 0 to the reward count minus one.
		m_reward_displayed[index].Value = value;
	}
	
	public bool get_reward_displayed( int index )
	{
		return m_reward_displayed[index].Value;
	}

	public bool attempt_play_on_purchase()
	{
		int cost = ABVariables.SEASONAL_CONTENT_REWARD_HUNT_REPLAY_PREMIUM_CURRENCY_COST.Value;
		
		// When the player can afford it, this charges and returns true; otherwise it opens the
		// premium shortage dialog and returns false with nothing spent.
		if( MonoBehaviourSingleton<PlayerResourceManager>.Instance.has_amount( PlayerResourceType.PremiumCurrency, cost ) == true )
		{
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount( PlayerResourceType.PremiumCurrency, cost, PlayerResourceChangeType.SeasonalMiniGameGiftHunt, null, "PlayOn" );
			return true;
		}
		else
		{
			MonoBehaviourSingleton<NotEnoughCurrencyDialogManager>.Instance.open_not_enough_currency_dialog( NotEnoughCurrencyDialogManager.CurrencyType.Premium, "SeasonalMiniGame", cost );
		}

		return false;
	}
	

	//
	// LoadSaveData Methods
	//
	
	public override void load_game_state()
	{
		base.load_game_state();
		
		// Only reads the stored values; they take effect on the next open_reward_minigame.
		m_use_saved_values = SaveSystemHelper.load_bool( SEASONAL_CONTENT_USE_SAVED_VALUES_SAVE_KEY, false );
		IsAwaitingClaim = SaveSystemHelper.load_bool( SEASONAL_CONTENT_AWAITING_CLAIM_STATE_SAVE_KEY, false );
		m_saved_index_list = SaveSystemHelper.get_string( SEASONAL_CONTENT_INDEX_LIST_SAVE_KEY, string.Empty );
		m_saved_reveal_state = SaveSystemHelper.get_string( SEASONAL_CONTENT_REWARDS_REVEALED_LIST_SAVE_KEY, string.Empty );
	}
	
	public override void save_game_state()
	{
		base.save_game_state();
		
		SaveSystemHelper.save_bool( SEASONAL_CONTENT_USE_SAVED_VALUES_SAVE_KEY, m_use_saved_values );
		SaveSystemHelper.save_bool( SEASONAL_CONTENT_AWAITING_CLAIM_STATE_SAVE_KEY, IsAwaitingClaim );
		
		// The strings are rebuilt from the live lists on every save, so with no game open empty
		// strings are written and the next open reshuffles.
		m_saved_index_list = string.Empty;
		m_saved_reveal_state = string.Empty;
		
		if( m_use_saved_values == true )
		{
			foreach( int i in m_randomized_indexes )
			{
				m_saved_index_list += i.ToString() + ",";
			}

			foreach( NamedValueBool nv in m_reward_displayed )
			{
				m_saved_reveal_state += ( ( nv.Value == true ) ? "1" : "0" );
			}
		}
		
		SaveSystemHelper.set_string( SEASONAL_CONTENT_INDEX_LIST_SAVE_KEY, m_saved_index_list );
		SaveSystemHelper.set_string( SEASONAL_CONTENT_REWARDS_REVEALED_LIST_SAVE_KEY, m_saved_reveal_state );
	}
}
