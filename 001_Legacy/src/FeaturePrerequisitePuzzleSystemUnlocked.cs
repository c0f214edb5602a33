/// <summary>
/// Met once the player's Progression level reaches the "PuzzleSystemUnlockLevel" named value. After
/// session post-init, if the condition is still unmet, it listens for level changes. On the first
/// change that meets it, it stops listening and runs the unlock check.
/// </summary>
public class FeaturePrerequisitePuzzleSystemUnlocked : FeaturePrerequisite
{
	public override bool IsMet => MonoBehaviourSingleton<Progression>.Instance.CurrentLevel >= NamedValueRegistry.Root.get_int("PuzzleSystemUnlockLevel");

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
			// Unsubscribes before the unlock check, so later level changes do no work here.
			Progression.on_level_change_event -= on_level_change_listener;
			FeaturePrerequisite.unlock_feature_if_all_prerequisites_met(base.gameObject);
		}
	}
}
