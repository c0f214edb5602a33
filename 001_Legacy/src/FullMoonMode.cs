using System;

/// <summary>
/// The haunted machine's full moon mode. The time bought for it is announced (with the seconds
/// bought) through on_full_moon_time_purchased_event.
/// </summary>
public class FullMoonMode : MonoBehaviourSingleton<FullMoonMode>
{
	public static event Action<float> on_full_moon_time_purchased_event;

	public float FullMoonModeTimeRemaining { get; set; }

	private void Awake()
	{
		Instance = this;
	}

	public void purchase_time(float seconds)
	{
		FullMoonModeTimeRemaining += seconds;
		on_full_moon_time_purchased_event?.Invoke(seconds);
	}
}
