using UnityEngine;

public class SeasonalContentMiniGameRewards : MonoBehaviour
{
	[SerializeField] protected RewardBase[] m_event_active_minigame_rewards = null;			// rewards that will be available in the minigame while the SCE is active
	[SerializeField] protected RewardBase[] m_event_over_minigame_rewards = null;			// rewards that will be available in the minigame after the SCE is finished

	#region Public Properties

	/// <summary>
	/// Counts only the active-event rewards; the finished-event array is assumed to match it in
	/// length wherever the two are used interchangeably.
	/// </summary>
	public int MiniGameRewardCount
	{
		get { return m_event_active_minigame_rewards.Length; }
	}
	
	public RewardBase[] ActiveEventRewards
	{
		get { return m_event_active_minigame_rewards; }
	}
	
	public RewardBase[] FinishedEventRewards
	{
		get { return m_event_over_minigame_rewards; }
	}

	#endregion

	public void Awake()
	{
		
	}

}
