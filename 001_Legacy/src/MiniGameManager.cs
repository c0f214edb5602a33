using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mini games of the machine being played: a machine hands them over as it starts, and they
/// are put away when it closes. A game is found by its name, given consumables, and started with
/// one of them. A machine can queue the rewards a game's next plays pay (saved until played).
/// </summary>
public class MiniGameManager : MonoBehaviourSingleton<MiniGameManager>
{
	private MiniGame[] m_mini_games = new MiniGame[0];

	public bool IsMiniGameShowing
	{
		get { return Array.Exists(m_mini_games, x => x != null && x.IsShowing); }
	}

	public void set_mini_games(Machine machine, MiniGame[] mini_games)
	{
		m_mini_games = mini_games ?? new MiniGame[0];
	}

	/// <summary>
	/// The game showing is put away.
	/// </summary>
	public void hide_game()
	{
		foreach (MiniGame mini_game in m_mini_games)
		{
			if (mini_game != null && mini_game.IsShowing)
			{
				mini_game.hide_game();
			}
		}
	}

	public MiniGame get_mini_game_by_name(string name)
	{
		return Array.Find(m_mini_games, x => x != null && x.Name == name);
	}

	public void award_mini_game_consumable(string name, int amount)
	{
		MiniGame mini_game = get_mini_game_by_name(name);
		if (mini_game != null)
		{
			mini_game.add_consumables(amount);
		}
	}

	/// <summary>
	/// Starts the game with one of its consumables; nothing happens without one.
	/// </summary>
	public void activate_mini_game(string name)
	{
		MiniGame mini_game = get_mini_game_by_name(name);
		if (mini_game != null && !mini_game.IsShowing && mini_game.use_consumable())
		{
			mini_game.enable_game();
		}
	}

	/// <summary>
	/// The game's next plays, count of them, pay the reward with that identifier, after those
	/// queued before.
	/// </summary>
	public void enqueue_forced_reward(string name, int count, string reward_identifier)
	{
		List<string> forced_rewards = get_forced_rewards(name);
		for (int i = 0; i < count; i++)
		{
			forced_rewards.Add(reward_identifier);
		}
		SaveSystemHelper.set_string(get_forced_rewards_save_key(name), string.Join(",", forced_rewards));
	}

	/// <summary>
	/// The identifier of the reward the game's play must pay, taken off its queue; null when none
	/// is queued.
	/// </summary>
	public string dequeue_forced_reward(string name)
	{
		List<string> forced_rewards = get_forced_rewards(name);
		if (forced_rewards.Count == 0)
		{
			return null;
		}
		string reward_identifier = forced_rewards[0];
		forced_rewards.RemoveAt(0);
		SaveSystemHelper.set_string(get_forced_rewards_save_key(name), string.Join(",", forced_rewards));
		return reward_identifier;
	}

	private List<string> get_forced_rewards(string name)
	{
		string saved = SaveSystemHelper.get_string(get_forced_rewards_save_key(name), string.Empty);
		return new List<string>(saved.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
	}

	private static string get_forced_rewards_save_key(string name)
	{
		return "MiniGameManager." + name + ".ForcedRewards";
	}

	public void shutdown_all_games()
	{
		foreach (MiniGame mini_game in m_mini_games)
		{
			if (mini_game != null && mini_game.IsShowing)
			{
				mini_game.hide_game();
			}
		}
		m_mini_games = new MiniGame[0];
	}
}
