/*
 * Ending phase of full moon mode: on entry it gathers the items to convert, starts the coin and
 * prize transform coroutines, plays the transition-out sound and switches to standard lighting,
 * then each update polls the conversion flag and moves to Inactive once no conversion is running.
 */
using UnityEngine;

public class FullMoonStateEnding : FullMoonState
{
	public override void begin_state() {
		// Revert the items back to be normal.
		FullMoonMode.Instance.get_items_to_convert();
		// The mode stays flagged active during the conversions; FullMoonStateInactive clears this
		// flag on entry.
		FullMoonMode.Instance.m_full_moon_mode_is_active.Value = true;
		CoroutineManager.Instance.start_coroutine(this, "full_moon_coin_transform",
			FullMoonMode.Instance.full_moon_coin_transform_coroutine());
		CoroutineManager.Instance.start_coroutine(this, "full_moon_prize_transform",
			FullMoonMode.Instance.full_moon_prize_transform_coroutine());
		Sound.Instance.play_sfx(
			Sound.SoundFX.HauntedFullMoonTransitionOut, 0.0f, 1.0f, /* loop = */ false
		);
		HauntedMachineAnimation.Instance.play_effects(HauntedMachineEffectsType.StandardLighting);
	}

	public override void update(float delta_time) {
		base.update(delta_time);
		// Need to wait for conversions to finish before ending full moon mode.
		if (!FullMoonMode.Instance.IsConversionInProgress) {
			FullMoonMode.Instance.transition_to_state(FullMoonStateIDs.Inactive);
		}
	}

	public override FullMoonStateIDs get_state_name() {
		return FullMoonStateIDs.Ending;
	}
}
