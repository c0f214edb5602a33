using UnityEngine;

public class GameSpeed
{
	/// <summary>
	/// This is the default time scale. At 0.9 the game runs at 90 percent of real time.
	/// </summary>
	private const float DEFAULT_GAME_SPEED = 0.9f;

	static public float Speed
	{
		get
		{
			return s_game_speed;
		}
		set
		{
			s_game_speed = value;
		}
	}
	private static float s_game_speed = DEFAULT_GAME_SPEED;

	// Start up.
	public static void init()
	{
		StopwatchHelper.Start("BootGameSpeed");
		// Speed and Unity's Time.timeScale are set together so that resume_default_game_speed has
		// a stored value to put back.
		Time.timeScale = Speed = DEFAULT_GAME_SPEED;
		Time.fixedDeltaTime = ABVariables.FIXED_DELTA_TIME.Value;
		StopwatchHelper.Stop("BootGameSpeed");
	}

	// Temporarily resume the default speed. We need this to use a timer outside of the
	// game speed for a cinematic during Magnet Mode that can't use realtime.
	public static void resume_default_game_speed()
	{
		// This restores Speed, whatever value it was last given, which need not be the default.
		Time.timeScale = Speed;
	}
}
