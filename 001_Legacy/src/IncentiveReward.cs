/*
 * Base for components that grant a reward of one type, told the outcome of a rewarded video.
 */
using UnityEngine;

public abstract class IncentiveReward : MonoBehaviour
{
	public string Reward { get; protected set; }

	public virtual string DefaultReward
	{
		get
		{
			return null;
		}
	}

	public abstract IncentiveRewardType Identifier { get; }
	public abstract void on_success(string reward);
	public abstract void on_failure();
}
