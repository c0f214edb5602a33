/*
 * On wake, activates this object only when the daily gift's current reward identifier equals
 * m_reward_id, and leaves it unchanged when there is no current reward.
 */
using System;
using UnityEngine;

public class DailyGiftGameObjectEnable : MonoBehaviour
{
    [SerializeField] private String m_reward_id;

    private void Awake()
    {
        if (MonoBehaviourSingleton<DailyGiftSystem>.Instance.CurrentReward == null)
        {
            return;
        }
        gameObject.SetActive((MonoBehaviourSingleton<DailyGiftSystem>.Instance.CurrentReward.Identifier == m_reward_id));
    }
}
