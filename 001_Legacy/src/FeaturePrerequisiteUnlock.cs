/*
 * Chains locks together: met when the referenced FeatureLock is unlocked. If that lock is still
 * locked after session post-init, each change of it re-runs the unlock check for this GameObject.
 */
using System.Diagnostics;
using UnityEngine;

public class FeaturePrerequisiteUnlock : FeaturePrerequisite
{
	[SerializeField]
	private FeatureLock m_feature_lock;

	public override bool IsMet => !m_feature_lock.IsLocked;

	private void Awake()
	{
		CoinDozerSessionManager.on_post_init_event += on_post_init_listener;
	}

	[Conditional("UNITY_EDITOR")]
	private void validity_checks()
	{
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
			m_feature_lock.on_feature_lock_change_event += on_feature_lock_change_listener;
		}
	}

	private void on_feature_lock_change_listener(bool is_locked)
	{
		// The flag passed in is not used. IsMet reads the referenced lock directly inside the full
		// check.
		FeaturePrerequisite.unlock_feature_if_all_prerequisites_met(base.gameObject);
	}
}
