using System.Collections;
using UnityEngine;

/// <summary>
/// The slot machine mini game: started with a spin (one consumable), it pays the reward queued for
/// it (MiniGameManager.enqueue_forced_reward) or else draws a reward by weight,
/// spins its reels to it and stops them one after another, pays the reward, shows it on its HUD
/// and puts itself away when the reward has been shown.
/// </summary>
public class MiniGameSlots : MiniGame
{
	[SerializeField]
	private Reel[] m_reels = new Reel[0];
	[SerializeField]
	private MiniGameSlotsHUD m_hud = null;
	[SerializeField]
	private Sound.SoundFX m_reel_stop_sound = Sound.SoundFX.None;
	[SerializeField]
	private float m_seconds_before_stopping = 1.0f;

	public override void enable_game()
	{
		base.enable_game();
		StartCoroutine(play_round());
	}

	private IEnumerator play_round()
	{
		MiniGameReward[] rewards = AvailableRewards;
		if (rewards.Length == 0)
		{
			hide_game();
			yield break;
		}
		string forced_reward = MonoBehaviourSingleton<MiniGameManager>.Instance.dequeue_forced_reward(Name);
		MiniGameReward reward = System.Array.Find(rewards, x => x.Reward != null && x.Reward.Identifier == forced_reward)
			?? WeightedObjectHelper.get_random_weighted_entry(rewards);
		if (m_hud != null)
		{
			m_hud.init(this);
		}
		for (int i = 0; i < m_reels.Length; i++)
		{
			m_reels[i].init(this, i % rewards.Length, m_reel_stop_sound);
			m_reels[i].start_spin(reward);
		}
		foreach (Reel reel in m_reels)
		{
			yield return new WaitForSeconds(m_seconds_before_stopping);
			reel.start_spin_down();
			while (reel.IsSpinning)
			{
				yield return null;
			}
		}
		RewardBase payout = reward.Reward;
		if (payout != null)
		{
			payout.give_reward();
			if (m_hud != null)
			{
				m_hud.play_reward_animation(payout.Identifier, payout.get_reward_amount());
				yield return new WaitForSeconds(m_hud.get_reward_animation_time());
			}
		}
		hide_game();
	}
}
