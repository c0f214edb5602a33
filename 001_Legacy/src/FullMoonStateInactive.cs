/// <summary>
/// Idle state of full moon mode: on entry it zeroes the remaining time, clears the active and badge
/// flags and resets both near-miss flags for the next session.
/// </summary>
public class FullMoonStateInactive : FullMoonState
{
	public override void begin_state() {
		FullMoonMode.Instance.FullMoonModeTimeRemaining = 0f;
		FullMoonMode.Instance.m_full_moon_mode_is_active.Value = false;
		// Clear this for next time.
		FullMoonMode.Instance.NearMissTriggeredThisSession = false;
		FullMoonMode.Instance.NearMissSpawnedSomething = false;
		FullMoonMode.Instance.m_full_moon_mode_badge_is_active.Value = false;
	}

	public override FullMoonStateIDs get_state_name() {
		return FullMoonStateIDs.Inactive;
	}
}
