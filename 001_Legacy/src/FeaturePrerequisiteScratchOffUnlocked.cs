/// <summary>
/// Met when ScratchOffManager reports the system enabled and not force-disabled. After session
/// post-init, if the condition is unmet, it re-checks on each Progression level change. Once met,
/// it unsubscribes and runs the unlock check for this GameObject.
/// </summary>
public class FeaturePrerequisiteScratchOffUnlocked : FeaturePrerequisite
{
	public override bool IsMet
	{
		get
		{
			if (ScratchOffManager.SystemEnabled)
			{
				return !ScratchOffManager.SystemForceDisabled;
			}
			return false;
		}
	}

	private void Awake()
	{
		CoinDozerSessionManager.on_post_init_event += on_post_init_listener;
	}

	private void on_post_init_listener()
	{
		init();
		CoinDozerSessionManager.on_post_init_event -= on_post_init_listener;
	}

	protected override void init()
	{
		if (!IsMet)
		{
			Progression.on_level_change_event += on_level_change_listener;
		}
	}

	private void on_level_change_listener(int new_level, int old_level)
	{
		if (IsMet)
		{
			// The listener is removed first, so the unlock check runs once per met transition.
			Progression.on_level_change_event -= on_level_change_listener;
			FeaturePrerequisite.unlock_feature_if_all_prerequisites_met(base.gameObject);
		}
	}
}
