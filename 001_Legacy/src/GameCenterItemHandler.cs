using UnityEngine;
using System.Collections;

public class GameCenterItemHandler : MonoBehaviourSingleton<GameCenterItemHandler>
{
	#region Macros
	private const string GAME_CENTER_REWARD_COLLECTED_MESSAGE = " GC Coins Collected";
	
	private const string GAME_CENTER_OBJ_COLLECTED_SAVE_KEY = "gc_obj_collected";
	
	private const float REWARD_MESSAGE_DURATION = 1.2f,
						ACHIEVEMENT_UNLOCKED_DURATION_A = 2.0f,
						ACHIEVEMENT_UNLOCKED_DURATION_B = 1.0f;
	
	/// <summary>
	/// Ascending milestones; hitting one exactly awards 10 coins, e.g. the 5th, 10th or 50th
	/// pickup.
	/// </summary>
	private static readonly int[] GAME_CENTER_ACHIEVEMENT_LEVELS = {
		5,
		10,
		50,
		100,
		200,
		300,
		400,
		500
	};
	#endregion
	
	#region Private Vars
	private int m_game_center_objects_collected = 0;
	#endregion
	
	#region Accessors
	public int GameCenterObjectsCollected
	{
		get { return m_game_center_objects_collected; } // Get game center objects collected
	}
	#endregion
	
	#region Instance Functions
	// Awake()
	void Awake()
	{
		MonoBehaviourSingleton<GameCenterItemHandler>.Instance = this; // Set singleton
	}
	
	// Init
	public void init()
	{
		// Only iOS loads the saved count; elsewhere it starts at 0 each session, though each
		// pickup still saves it.
		if (Platforms.platform == Platform.iOS) // Platform iphone
		{
			m_game_center_objects_collected = SaveSystemHelper.get_int(GAME_CENTER_OBJ_COLLECTED_SAVE_KEY,0); // Get game center objects collected from player save data
		}
	}
	
	// Game Center object received
	public void game_center_object_recieved()
	{
		StartCoroutine(game_center_object_received_coroutine()); // Run game center object received
	}
	
	// Game Center object received coroutine
	IEnumerator game_center_object_received_coroutine()
	{
		// Count changes and is saved before any wait, so leaving mid-coroutine loses only the
		// award, not the pickup.
		m_game_center_objects_collected++; // Increase game center objects collected
		
		SaveSystemHelper.set_int(GAME_CENTER_OBJ_COLLECTED_SAVE_KEY, m_game_center_objects_collected); // Save game center objects collected
		
		StatusMessage.show_message(m_game_center_objects_collected.ToString() + GAME_CENTER_REWARD_COLLECTED_MESSAGE, REWARD_MESSAGE_DURATION); // Notify user
		
		MonoBehaviourSingleton<GameCenterScript>.Instance.updateCoinAchievements(m_game_center_objects_collected,false); // Update game center coin achievements
		
		yield return new WaitForSeconds(REWARD_MESSAGE_DURATION); // Wait x seconds
		
		// Checked after the wait against the current count, so a second pickup during that wait
		// can move the count past a milestone and skip this award.
		if (game_center_coin_achievement_reached() == true) // Coin achievement reached
		{
			MonoBehaviourSingleton<Sound>.Instance.play_sfx(Sound.SoundFX.PrizeReceived); // Play SFX
			
			// Shown for 3 seconds while the coroutine waits 2 then 1, so the coins land during the
			// message.
			StatusMessage.show_message("Achievement Unlocked!", 3); // Show message
			
			yield return new WaitForSeconds(ACHIEVEMENT_UNLOCKED_DURATION_A); // Wait x seconds
			
			apply_coin_award(10); // Award user
			
			yield return new WaitForSeconds(ACHIEVEMENT_UNLOCKED_DURATION_B); // Wait x seconds
		}		
	}
	
	// Apply coin award
	void apply_coin_award(int amount)
	{
		MonoBehaviourSingleton<CoinManager>.Instance.add_coin_to_player(amount, PlayerResourceChangeSource.GameCenter); // Give the player the coin
	}
	
	// Game Center coin achievement reached
	bool game_center_coin_achievement_reached()
	{
		for (int i = 0; i < GAME_CENTER_ACHIEVEMENT_LEVELS.Length; i++) // Loop through levels
		{
			// Exact match, not >=, so each milestone fires once, on the pickup that lands on it; a
			// count loaded above a level never re-triggers it.
			if (m_game_center_objects_collected == GAME_CENTER_ACHIEVEMENT_LEVELS[i]) // Level reached
			{
				return true; // Is mastered
			}
		}
		
		return false; // Not mastered
	}
	#endregion
}
