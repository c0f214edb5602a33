using System;

/// <summary>
/// The game's session: on_post_init_event is raised once Main has initialized the game, so the
/// parts that need the whole game set up (the feature prerequisites) start then.
/// </summary>
public static class CoinDozerSessionManager
{
	public static event Action on_post_init_event;

	static CoinDozerSessionManager()
	{
		Main.on_initialized_event += on_initialized_listener;
	}

	private static void on_initialized_listener(float init_complete_time)
	{
		if (on_post_init_event != null)
		{
			on_post_init_event();
		}
	}
}
