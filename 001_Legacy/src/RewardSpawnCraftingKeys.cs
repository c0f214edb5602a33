/// <summary>
/// A reward that drops crafting keys onto the board, each of a kind drawn by the keys' weights.
/// </summary>
public class RewardSpawnCraftingKeys : RewardBase
{
	protected override void give_reward_internal(int reward_level = 0)
	{
		int amount = get_reward_amount(reward_level);
		for (int i = 0; i < amount; i++)
		{
			MonoBehaviourSingleton<KeySpawnManager>.Instance.spawn_random_weighted_key();
		}
	}
}
