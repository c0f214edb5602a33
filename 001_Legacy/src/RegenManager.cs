/*
 * Regenerates the primary currency up to a limit, both while the game runs and for time spent
 * away. A coroutine started by init() grants one coin whenever the whole seconds since startup
 * reach a multiple of the online rate, and reports the countdown each second. On application
 * resume, time since logoff is turned into coins at the offline rate, split between time covered
 * by a timed offline-regen boost and time after it. Rates and the limit combine ABVariables base
 * values with bonus-system, level, seasonal and boost values. init() must run before the limit,
 * the estimates or offline regen are used, since they all read the boost it fetches.
 */
using UnityEngine;
using System.Collections;
using System;

public class RegenManager : MonoBehaviourSingleton<RegenManager> {
	
	public static event Action<int> on_offline_regen_event;
	
	public static event Action<int> on_regen_timer_update_event;
	
	public const int HIDE_TIMER_TEXT_DEFAULT = -1;
	
	/// <summary>
	/// Seconds per coin while away: the base minus bonus reductions, never below 1, so divisions by
	/// this rate cannot hit zero.
	/// </summary>
	public int OfflineRegenRate {
		get {
			int seconds = ABVariables.OFFLINE_REGEN_BASE_SECONDS.Value - MonoBehaviourSingleton<BonusSystem>.Instance.CoinRegenRateOfflineSeconds.Value - SeasonalContentManager.CoinRegenRateOfflineSeconds;
			if( seconds < 1 ) seconds = 1;
			return seconds;
		}
	}
	
	public int OnlineRegenRate {
		get {
			var seconds = ABVariables.ONLINE_REGEN_BASE_SECONDS.Value - MonoBehaviourSingleton<BonusSystem>.Instance.CoinRegenRateOnlineSeconds.Value - SeasonalContentManager.CoinRegenRateOnlineSeconds;
			if( seconds < 1 ) seconds = 1;
			return seconds;
		}
	}
	
	/// <summary>
	/// The boost's limit increase counts only while the boost has time left, so the limit drops
	/// back when it expires.
	/// </summary>
	public int RegenLimit {
		get {
			var limit = Mathf.Max( 
				ABVariables.REGEN_LIMIT_BASE.Value + MonoBehaviourSingleton<BonusSystem>.Instance.CoinRegenLimit.Value
				+ MonoBehaviourSingleton<LevelBonusManager>.Instance.RegenLimitBonus + SeasonalContentManager.CoinRegenLimit
				+ (s_timed_boost_offline_regen.SecondsRemaining > 0 ? s_timed_boost_offline_regen.FactorRegenLimitIncrease : 0), 1 );
			return limit;
		}
	}
	
	/// <summary>
	/// Shortfall from current currency to the limit, or 0 when at or above it.
	/// </summary>
	public int CoinsToMaxRegen {
		get { 
			return Mathf.Max( 0, RegenLimit - MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrimaryCurrency) ); 
		}
	}

	public void init()
	{
		StopwatchHelper.Start("");

		s_timed_boost_offline_regen = BoostManager.get<TimedBoostOfflineRegen>();

		// Subscribed in init() rather than Awake, so offline regen on resume runs only after
		// init().
		SessionManager.OnApplicationResumeEvent += this.on_application_resume_listener;
		
		// Start the coroutine to manage the regening of coins.
		StartCoroutine( this.regenerate_coins() );

		StopwatchHelper.Stop("");
	}

	public DateTime time_to_max_regen_offline()
	{
		int coins_regenerated;
		return time_to_max_regen_offline( out coins_regenerated );
	}
	
	// this method only calculated the coins you will get after full max regen
	public DateTime time_to_max_regen_offline( out int coins_regenerated )
	{
		coins_regenerated = 0;
		
		if( s_timed_boost_offline_regen.SecondsRemaining <= 0 )
		{
			coins_regenerated = this.CoinsToMaxRegen;
			
			// Without an active boost, the time is rate × shortfall converted to minutes and
			// rounded up. At 120 seconds per coin with 10 missing coins, that is 20 minutes.
			float minutes = ((float)this.OfflineRegenRate/60f) * this.CoinsToMaxRegen;
			return DateTime.Now.AddMinutes( Mathf.CeilToInt( minutes ) );
		}

		// With a boost, the shortfall time is divided by one plus the extra-coins factor. It is
		// then compared with the boost's remaining time to decide whether the limit is reached
		// before the boost ends.
		float seconds_to_max_regen = this.OfflineRegenRate * this.CoinsToMaxRegen;
		if( s_timed_boost_offline_regen.ActiveFactorRegenExtraCoinsOffline > 0 )
		{
			seconds_to_max_regen /= 1 + s_timed_boost_offline_regen.ActiveFactorRegenExtraCoinsOffline;
		}

		if( seconds_to_max_regen < s_timed_boost_offline_regen.SecondsRemaining )
		{
			// if regenerating max if faster that how long your petrol lamp is going to last
			// we just return the time to max regen
			coins_regenerated = this.CoinsToMaxRegen;
			return DateTime.Now.AddMinutes( Mathf.CeilToInt( seconds_to_max_regen/60f ) );
		}
		else // the boost will end sooner than reaching max regen
		{
			float boost_seconds = s_timed_boost_offline_regen.SecondsRemaining;
			// Coins earned during the rest of the boost, multiplied by one plus the extra factor.
			coins_regenerated = Mathf.FloorToInt( boost_seconds / this.OfflineRegenRate );

			if( s_timed_boost_offline_regen.ActiveFactorRegenExtraCoinsOffline > 0 )
			{
				coins_regenerated = coins_regenerated*( 1+s_timed_boost_offline_regen.ActiveFactorRegenExtraCoinsOffline );
			}
			
			// The limit is reduced by the boost's active limit increase to give the cap that
			// applies once the boost is over.
			if( coins_regenerated > this.RegenLimit - s_timed_boost_offline_regen.ActiveFactorRegenLimitIncrease )
			{
				return DateTime.Now.AddMinutes( Mathf.CeilToInt( seconds_to_max_regen/60f ) );
			}
			else
			{
				// Otherwise the shortfall left after the boost coins is filled at the plain
				// offline rate. Example: rate 60, extra factor 1, limit 150 with an increase of
				// 50, 20 coins held, 1800 boost seconds. That gives 60 coins during the boost and
				// 20 more over 1200 seconds: 80 coins in 50 minutes.
				int coins_to_max_regen = Math.Max( 0, RegenLimit - s_timed_boost_offline_regen.ActiveFactorRegenLimitIncrease - ( MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount( PlayerResourceType.PrimaryCurrency ) + coins_regenerated ) );
				float seconds_to_max_coins_regen = this.OfflineRegenRate * coins_to_max_regen;
				coins_regenerated = coins_regenerated + coins_to_max_regen;
				return DateTime.Now.AddMinutes( Mathf.CeilToInt( (boost_seconds + seconds_to_max_coins_regen) /60f ) );
			}
		}
	}
	
	private void on_application_resume_listener( bool start_new_session )
	{
		this.handle_offline_item_regen();
	}
	
	public void handle_offline_item_regen()
	{
		int new_coins = 0;	// the new coins the player has regenerated during their absense
		
		// Regen runs when currency is below the limit. It also runs when a boost active at logoff
		// has since expired and currency is still below the limit plus the boost's increase. The
		// offline event is raised either way, with 0 when nothing was added.
		if( MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrimaryCurrency) < this.RegenLimit ||
			( s_timed_boost_offline_regen.SecondsRemaining <= 0 && s_timed_boost_offline_regen.SecondsRemainingAtLogoff > 0 &&
			  MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrimaryCurrency) < this.RegenLimit + s_timed_boost_offline_regen.FactorRegenLimitIncrease ) )
		{
			new_coins = this.num_items_regenerated_while_offline();
			if( new_coins > 0 )
			{
				MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount( PlayerResourceType.PrimaryCurrency, new_coins, PlayerResourceChangeType.RegenOffline );
			}
		}
		
		// notify the event
		if( RegenManager.on_offline_regen_event != null )
			RegenManager.on_offline_regen_event( new_coins );
	}
	
	public int num_items_regenerated_while_offline()
	{
		if( this.OfflineRegenRate == 0 )
			return 0;
		
		int start = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrimaryCurrency);
		// Nothing is owed at or above the limit unless a boost was running at logoff, since the
		// boost can raise the cap.
		if( start >= RegenLimit && s_timed_boost_offline_regen.SecondsRemainingAtLogoff <= 0 )
			return 0;
		
		DateTime prev_time = Singleton<LogoffTimeTracking>.Instance.LogoffTime;
		float seconds_passed = (float)DateTime.Now.Subtract( prev_time ).TotalSeconds;
		
		// Time since logoff is split into the part covered by the boost left at logoff and the
		// remainder at the plain rate. For example, 3600 seconds away with 1200 boost seconds
		// gives 1200 and 2400.
		float resource_boost_seconds = s_timed_boost_offline_regen.SecondsRemainingAtLogoff < seconds_passed ? s_timed_boost_offline_regen.SecondsRemainingAtLogoff : seconds_passed;
		float online_remaining_seconds = Math.Max( 0, seconds_passed - resource_boost_seconds );
		
		int new_coins = 0;

		if( resource_boost_seconds > 0 )
		{
			int max_coins_added_while_logged_out = (int)Mathf.Max( resource_boost_seconds/this.OfflineRegenRate, 0f );
			if( s_timed_boost_offline_regen.FactorRegenExtraCoinsOffline > 0 )
			{
				max_coins_added_while_logged_out *= 1+s_timed_boost_offline_regen.FactorRegenExtraCoinsOffline;
			}
			
			// Boost coins are capped at the limit plus the boost's increase once the boost has
			// expired; while it is still active, RegenLimit already includes that increase.
			int max_coins = this.RegenLimit + ( s_timed_boost_offline_regen.SecondsRemaining <= 0 ? s_timed_boost_offline_regen.FactorRegenLimitIncrease : 0 );
			if( start + max_coins_added_while_logged_out > max_coins )
			{
				new_coins += max_coins-start;
			}
			else
			{
				new_coins += max_coins_added_while_logged_out;
			}
			
			if( online_remaining_seconds <= 0 )
			{
				return new_coins;
			}
		}
		
		// The remainder fills only up to the plain limit. Continuing the example with rate 60, no
		// extra factor, 10 coins held and a limit of 100: 20 boost coins, then 40 more, for 60 in
		// total.
		int current_coins = start + new_coins;
		if( current_coins >= this.RegenLimit )
		{
			return new_coins;
		}
		
		int max_coins_added_while_logged_offline = (int)Mathf.Max( (online_remaining_seconds)/this.OfflineRegenRate, 0f );
		
		if( current_coins + max_coins_added_while_logged_offline > this.RegenLimit )
			new_coins += this.RegenLimit-current_coins;
		else
			new_coins += max_coins_added_while_logged_offline;
		
		return new_coins;
	}
	
	
	// method used to rotate, iterate, and manage the coroutine continueing the coin regeneration.
	private IEnumerator regenerate_coins()
	{
		while(true)
		{
			yield return new WaitForSeconds(1.0f);
			
			// At or above the limit, the timer is hidden with -1 and no coin is granted.
			if( MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrimaryCurrency) >= this.RegenLimit )
			{
				if( RegenManager.on_regen_timer_update_event != null )
					on_regen_timer_update_event( HIDE_TIMER_TEXT_DEFAULT );
				continue;
			}
			
			// Timing follows whole seconds since startup. With a 30-second rate, the countdown is
			// 29 at 61 seconds and 0 at 90 seconds, which grants a coin.
			int seconds_since_startup = (int)Time.time;
			int coin_regen_seconds = this.OnlineRegenRate;
			int seconds_until_next_regen = coin_regen_seconds - (seconds_since_startup % coin_regen_seconds);
			
			// this exception will happen on every coin_regen_seconds * n seconds
			if( seconds_until_next_regen == coin_regen_seconds )
				seconds_until_next_regen = 0;
			
			if( RegenManager.on_regen_timer_update_event != null )
				RegenManager.on_regen_timer_update_event( seconds_until_next_regen );
			
			if( seconds_until_next_regen == 0 )
			{
				MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount( PlayerResourceType.PrimaryCurrency, 1, PlayerResourceChangeType.RegenOnline );
				MonoBehaviourSingleton<Sound>.Instance.play_sfx( Sound.SoundFX.CoinRegenerating );
			}
		}
	}
	
	[System.Diagnostics.Conditional("DEBUG")]
	public void debug_regen()
	{
		// Fills currency straight to the limit and raises the offline event as if that amount had
		// been regenerated.
		int coins_regenerated = this.CoinsToMaxRegen;
		
		if( coins_regenerated > 0 )
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount( PlayerResourceType.PrimaryCurrency, coins_regenerated, PlayerResourceChangeType.Debug );
		
		if( RegenManager.on_offline_regen_event != null )
			RegenManager.on_offline_regen_event( coins_regenerated );
	}
	
	/// <summary>
	/// Fetched in init() and shared statically by every property and estimate above.
	/// </summary>
	static private TimedBoostOfflineRegen s_timed_boost_offline_regen = null;
	
	private void Awake() {
		MonoBehaviourSingleton<RegenManager>.Instance = this;
	}
	
}
