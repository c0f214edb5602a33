/*
 * Gives this reward by triggering the giant coin shower instant boost.
 */
using UnityEngine;

public sealed class RewardInstantBoostGiantCoinShower : RewardBase
{
    protected override void give_reward_internal(int reward_level = 0)
    {
        BoostManager.get<InstantBoostGiantCoinShower>().trigger();
    }
}
