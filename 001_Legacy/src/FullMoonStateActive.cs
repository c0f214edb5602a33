/// <summary>
/// The full moon is up: the mode is on, its badge shows, coins and prizes turn into their full moon
/// forms, and when the time runs out the mode ends.
/// </summary>
public class FullMoonStateActive : FullMoonState
{
	public override void begin_state()
	{
		FullMoonMode mode = FullMoonMode.Instance;
		mode.m_full_moon_mode_is_active.Value = true;
		mode.m_full_moon_mode_badge_is_active.Value = true;
		mode.get_items_to_convert();
		CoroutineManager.Instance.start_coroutine(this, "full_moon_coin_transform", mode.full_moon_coin_transform_coroutine());
		CoroutineManager.Instance.start_coroutine(this, "full_moon_prize_transform", mode.full_moon_prize_transform_coroutine());
		HauntedMachineAnimation.Instance.play_effects(HauntedMachineEffectsType.FullMoonLighting);
	}

	public override void update(float delta_time)
	{
		base.update(delta_time);
		if (FullMoonMode.Instance.FullMoonModeTimeRemaining <= 0.0f)
		{
			FullMoonMode.Instance.transition_to_state(FullMoonStateIDs.Ending);
		}
	}

	public override FullMoonStateIDs get_state_name()
	{
		return FullMoonStateIDs.Active;
	}
}
