/*
 * Grants gift coins by turning the reward level into an amount through the base class and passing
 * that amount to CoinManager.
 */
using UnityEngine;

public class RewardGiftCoin : RewardBase
{
    public override string NameSingular { get { return "Gift Coin"; } }
    public override string NamePlural { get { return "Gift Coins"; } }

    public override void give_reward(int reward_level = 0)
    {
        int amount = get_reward_amount(reward_level);

        // A zero or negative amount grants nothing.
        if (amount > 0)
        {
            CoinManager.Instance.add_gift_coin_to_player(amount);
        }
    }
}
