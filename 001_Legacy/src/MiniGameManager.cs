using System;
using UnityEngine;

/// <summary>
/// The mini games of the machine being played: a machine hands them over as it starts, and they
/// are put away when it closes. A game is found by its name, given consumables, and started with
/// one of them.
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
